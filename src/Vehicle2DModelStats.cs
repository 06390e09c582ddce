using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Editor statistics built from the vehicle hierarchy; every getter rescans the children on each
/// call.
/// </summary>
public class Vehicle2DModelStats 
{
    public Vehicle2DModelStats(Vehicle2D vehicle)
    {
        _vehicle = vehicle;
    }

    //return all colliders of vehicle
    public Collider[] colliders
    {
        get
        {
            return _vehicle.transform.GetComponentsInChildren<Collider>();
        }
    }

    //return all renderer of vehicle
    public Renderer[] renderers
    {
        get
        {
            //get all rendereer in vehicle
            Renderer[] tempRenderers = _vehicle.transform.GetComponentsInChildren<Renderer>();
            //sort
            //create list
            List<Renderer> sortedRenderers = new List<Renderer>();
            foreach (Renderer i in tempRenderers)
            {
                //if renderer is in service holder skip this
                if (i.transform.parent != _vehicle.serviceTransfrom)
                {
                    sortedRenderers.Add(i);
                }
            }
            //return sorted renderes
            return sortedRenderers.ToArray();
        }
    }

    //returns all meshes used in vehicle
    public Mesh[] meshes
    {
        get
        {
            //get all mesh Filters
            MeshFilter[] tempMeshFilters = _vehicle.transform.GetComponentsInChildren<MeshFilter>();
            //sort
            List<MeshFilter> sortedMeshFilters = new List<MeshFilter>();
            foreach (MeshFilter i in tempMeshFilters)
            {
                //if renderer is in service holder skip this
                if (i.transform.parent != _vehicle.serviceTransfrom)
                {
                    sortedMeshFilters.Add(i);
                }
            }

            //create mesh list
            List<Mesh> meshes = new List<Mesh>();
            foreach (MeshFilter i in sortedMeshFilters)
            {
                // Meshes used by several filters are listed once, while verts and tris count each
                // filter.
                if (!meshes.Contains(i.sharedMesh))
                {
                    meshes.Add(i.sharedMesh);
                }
            }
            return meshes.ToArray();
        }
    }

    //returns count of vertices
    public int verts
    {
        get
        {
            int verts = 0;
            MeshFilter[] tempMeshFilters = _vehicle.transform.GetComponentsInChildren<MeshFilter>();
            //sort
            foreach (MeshFilter i in tempMeshFilters)
            {
                //if renderer is in service holder skip this
                if (i.transform.parent == _vehicle.serviceTransfrom)
                {
                    continue;
                }
                // Throws if a filter has no mesh assigned.
                verts += i.sharedMesh.vertexCount;
            }
            return verts;
        }
    }

    //returns count of triangles

    public int tris
    {
        get
        {
            int tris = 0;
            MeshFilter[] tempMeshFilters = _vehicle.transform.GetComponentsInChildren<MeshFilter>();
            //sort
            foreach (MeshFilter i in tempMeshFilters)
            {
                //if renderer is in service holder skip this
                if (i.transform.parent == _vehicle.serviceTransfrom)
                {
                    continue;
                }
                // The triangles array holds three indices per triangle.
                tris += i.sharedMesh.triangles.Length / 3;
            }
            return tris;
        }
    }

    //returns all materials used in vehicle

    public Material[] materials
    {
        get
        {
            Renderer[] s = renderers;
            List<Material> materials = new List<Material>();
            foreach (Renderer i in s)
            {
                if (!materials.Contains(i.sharedMaterial))
                {
                    materials.Add(i.sharedMaterial);
                }
            }
            return materials.ToArray();
        }
    }

    //returns all animations used
    public Animation[] animations
    {
        get
        {
            return _vehicle.transform.GetComponentsInChildren<Animation>();
        }
    }

    //returns all textures used
    public Texture[] textures
    {
        get
        {
            Renderer[] s = renderers;
            List<Texture> textures = new List<Texture>();
            foreach (Renderer i in s)
            {
                // Throws if a renderer has no material; a null main texture may also be added
                // once.
                if (!textures.Contains(i.sharedMaterial.mainTexture) )
                {
                    textures.Add(i.sharedMaterial.mainTexture);
                }
            }
            return textures.ToArray();
        }
    }


    // Privates

    private Vehicle2D _vehicle;
  
}
