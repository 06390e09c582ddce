/*
 * Static helpers that build vehicles. One assembles a new object with a Rigidbody, Vehicle2D and
 * Vehicle2DParts; another instantiates a prefab. Both add a center-of-mass marker loaded from
 * Resources under the vehicle's service holder and assign it to COM. AddWheel instantiates a
 * suspension prefab, connects it to the vehicle body, gives its wheel a free name and rebuilds the
 * wheel list. Vehicle names and wheel names are made unique by adding a counting suffix.
 */
using UnityEngine;

public class Vehicle2DConctructor : MonoBehaviour 
{
    public static void CreateVehicle2D()
    {
        GameObject go = new GameObject(NewName);
        Rigidbody rigid = go.AddComponent<Rigidbody>();
        go.AddComponent<Vehicle2D>();
        go.AddComponent<Vehicle2DParts>();
        
        Vehicle2D vehi = go.GetComponent<Vehicle2D>();
        
        
        //create servise holder

        GameObject COM = Instantiate(Resources.Load("V2DObjects/COM")) as GameObject;
        // Reading serviceTransfrom creates the "Service" child, so the marker is toggled with the
        // other helper renderers.
        COM.transform.parent = vehi.serviceTransfrom;
        COM.transform.localPosition = Vector3.zero;
        COM.name = "CenterOfMass";
        COM.GetComponent<Renderer>().enabled = false;
        vehi.COM = COM.transform;

        // Freezing Z position and X/Y rotation keeps the body in the XY plane, turning only about
        // Z.
        rigid.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
    }

    public static void CreateVehicle2DFromPrefab(string prefab)
    {
        // The prefab must carry a Vehicle2D; its own rigidbody constraints are left as they are.
        GameObject go = Instantiate(Resources.Load(prefab)) as GameObject;
        go.name = NewName;
        Vehicle2D vehi = go.GetComponent<Vehicle2D>();


        //create servise holder

        GameObject COM = Instantiate(Resources.Load("V2DObjects/COM")) as GameObject;
        COM.transform.parent = vehi.serviceTransfrom;
        COM.transform.localPosition = Vector3.zero;
        COM.name = "CenterOfMass";
        COM.GetComponent<Renderer>().enabled = false;
        vehi.COM = COM.transform;
    }

    public static Transform CreateSuspensionLimitRenderer()
    {
        GameObject go = Instantiate(Resources.Load("V2DObjects/SuspensionLmitRenderer")) as GameObject;
        return go.transform;
    }
    /// <summary>
    /// The free-name search uses parts.wheels, e.g. if "Wheel" and "Wheel 1" are listed the new
    /// wheel becomes "Wheel 2"; that list must be current, which the Refresh at the end ensures for
    /// later calls.
    /// </summary>
    public static void AddWheel(Vehicle2D vehicle)
    {
        //create wheel
        string name = "Wheel";
        bool accept = false;
        int i = 0;
        string temp = name;
        while (!accept)
        {
            Wheel2D w = vehicle.parts.GetWheelByName(temp);
            if (w != null)
            {
                i++;
                temp = name + " " + i;
            }
            else
            {
                accept = true;
            }
        }
        //Create wheel object
        GameObject go = Instantiate(Resources.Load("V2DObjects/SuspensionJoint")) as GameObject;
            go.transform.parent = vehicle.transform;
            go.transform.localPosition= Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.transform.rotation = Quaternion.Euler(Vector3.zero);
            Suspension2D s = go.GetComponent<Suspension2D>();
            // Connects the body first, because the suspension finds its vehicle through the
            // joint's connected body.
            s.SetConnectedBody(vehicle.physics);
            //reset name
            s.connectedWheel.SetName(temp);
        // Adds the new wheel to the list that FixedUpdate and braking iterate.
        vehicle.parts.Refresh();
    }
    
    


    /// <summary>
    /// Counts upward until GameObject.Find finds no active object with the name, e.g. "New Vehicle"
    /// exists, so the result is "New Vehicle 1".
    /// </summary>
    public static string NewName
    {
        get
        {
            string name = "New Vehicle";
            bool accept = false;
            int i = 0;
            string temp = name;
            while (!accept)
            {
                GameObject go = GameObject.Find(temp);
                if (go != null)
                {
                    i++;
                    temp = name + " " + i;
                }
                else
                {
                    accept = true;
                }
            }

            return temp;
        }
    }

}
