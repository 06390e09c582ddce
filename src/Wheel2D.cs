using UnityEngine;
using System;

/// <summary>
/// A wheel of the 2D vehicle kit. It is the child of its Suspension2D, which holds it on the vehicle.
/// </summary>
[Serializable]
public class Wheel2D : MonoBehaviour
{
    private Rigidbody _physics;

    /// <summary>
    /// Torque about z on the wheel's body. Vector3.back gives a positive torque a clockwise turn in a side
    /// view, as SetTilt signs its roll, so the wheel drives the vehicle forward.
    /// </summary>
    public void SetTorgue(float torque)
    {
        physics.AddTorque(Vector3.back * torque);
    }

    /// <summary>
    /// The brake: the wheel stops and its rotation is frozen until Release.
    /// </summary>
    public void Lock()
    {
        physics.angularVelocity = Vector3.zero;
        physics.freezeRotation = true;
    }

    public void Release()
    {
        physics.freezeRotation = false;
    }

    /// <summary>
    /// Names the wheel and its suspension, so "Forward Wheel" sits on "Forward Wheel_Suspension".
    /// </summary>
    public void SetName(string name)
    {
        gameObject.name = name;
        transform.parent.GetComponent<Suspension2D>().SetName(name);
    }

    public Rigidbody physics
    {
        get
        {
            if (_physics == null)
            {
                _physics = this.gameObject.GetComponent<Rigidbody>();
            }
            return _physics;
        }
    }
}
