/*
 * Holds the list of wheels that Vehicle2D uses for torque, braking and rotation limits. Refresh
 * rebuilds it from the Wheel2D components under this object, and GetWheelByName returns the first
 * listed wheel with an exact name match, or null.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class Vehicle2DParts : MonoBehaviour 
{
    public List<Wheel2D> wheels = new List<Wheel2D>();
      
    // Use this for initialization
    void Start() 
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void Refresh()
    {
        UnityEngine.Object[] temp = transform.GetComponentsInChildren(typeof(Wheel2D));
        // The list is cleared first, so removed wheels drop out.
        wheels.Clear();
        foreach (UnityEngine.Object i in temp)
        {
            wheels.Add(i as Wheel2D);
        }
    }

    public Wheel2D GetWheelByName(string name)
    {
        foreach (Wheel2D i in wheels)
        {
            if (i.name == name)
            {
                return i;
            }
        }
        return null;
    }
  
}
