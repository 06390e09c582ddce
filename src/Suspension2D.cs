/*
 * Wraps the ConfigurableJoint on this object and exposes its Y drive (spring, damper, maximum
 * force) and its linear limit as plain float properties. Joint limits and drives are structs, so
 * every getter and setter first calls UpdateVars to copy the joint's current values into local
 * copies; a setter then changes one field and writes the whole struct back, which keeps the other
 * fields. Setting Limit also moves the joint's target position and repositions a hidden marker
 * transform under the vehicle's service holder. The vehicle is reached through the joint's
 * connected body, so SetConnectedBody must run before anything touches the marker.
 */
using UnityEngine;
using System;

[Serializable]
public class Suspension2D : MonoBehaviour
{
    /// <summary>
    /// Filled on first read of suspensionJoint.
    /// </summary>
    private ConfigurableJoint _suspensionJoint;
    /// <summary>
    /// Working copies that UpdateVars overwrites from the joint before each use, so the joint stays
    /// the source of truth.
    /// </summary>
    private SoftJointLimit suspensionLimit = new SoftJointLimit();
    private SoftJointLimitSpring suspensionLimitSpring = new SoftJointLimitSpring();
    private JointDrive suspensionDrive = new JointDrive();
    private Wheel2D _connectedWheel;

    /// <summary>
    /// When this is null, the limitRenderer getter creates and assigns a marker.
    /// </summary>
    public Transform limitRendererLink;


    /// <summary>
    /// vechicle and UpdateLimitRenderer both read connectedBody, so this must be called first.
    /// </summary>
    public void SetConnectedBody(Rigidbody parent)
    {
        //I have to do this, because i dont know how to set "connected body" before gameobject not instantiated
        suspensionJoint.connectedBody = parent;    
    }

    /// <summary>
    /// Parents the marker to the vehicle's service holder, shrinks it and moves it off the
    /// suspension's position by Limit along transform.up; Translate without a space argument reads
    /// that vector in the marker's own axes.
    /// </summary>
    public void UpdateLimitRenderer()
    {
        limitRenderer.parent = vechicle.serviceTransfrom;
        limitRenderer.localScale = Vector3.one*0.05f;
        limitRenderer.position = transform.position;
        limitRenderer.Translate(transform.up * Limit);
    }

    /// <summary>
    /// Reading limitRenderer here may create the marker, which then gets this name.
    /// </summary>
    public void SetName(string name)
    {
        gameObject.name = name + "_Suspension";
        limitRenderer.name = name + "_Limit";       
        UpdateLimitRenderer();

    }

    #region Properties
    public ConfigurableJoint suspensionJoint
    {
        get
        {
            if (_suspensionJoint == null)
            {
                _suspensionJoint = GetComponent<ConfigurableJoint>();
            }
            return _suspensionJoint;
        }
    }

    public Wheel2D connectedWheel
    {
        get
        {
            if (_connectedWheel == null)
            {
                _connectedWheel = transform.GetComponentInChildren<Wheel2D>();
            }
            return _connectedWheel;
        }
    }

    public Vehicle2D vechicle
    {
        get { return suspensionJoint.connectedBody.GetComponent<Vehicle2D>(); }
    }
    
    public float Spring
    {
        get 
        {
            UpdateVars();   
            return suspensionDrive.positionSpring;
        }
        
        set 
        {
            UpdateVars();                     
            suspensionDrive.positionSpring = value;
            suspensionJoint.yDrive = suspensionDrive;            
        }
    }

    public float Damper
    {
        get
        {
            UpdateVars();
            return suspensionDrive.positionDamper;          
        }

        set
        {     
            UpdateVars();                     
            suspensionDrive.positionDamper = value;
            suspensionJoint.yDrive = suspensionDrive;            
        }
    }

    /// <summary>
    /// The setter uses one value for both the limit distance and the drive's target Y, e.g. 0.25
    /// gives linearLimit 0.25, targetPosition (0, 0.25, 0) and Stroke 0.5.
    /// </summary>
    public float Limit
    {
        get
        {
            UpdateVars();
            return suspensionLimit.limit;     
        }

        set
        {
            UpdateVars();                     
            suspensionLimit.limit = value;
            suspensionJoint.targetPosition = new Vector3(0, suspensionLimit.limit, 0);
            suspensionJoint.linearLimit = suspensionLimit;            
            UpdateLimitRenderer();

        }
    }

    /// <summary>
    /// The linear limit allows travel of Limit on each side of the joint origin, hence twice the
    /// value.
    /// </summary>
    public float Stroke
    {
        get
        {
            return Limit * 2;
        }
    }

    public float maximumForce
    {
        get
        {
            UpdateVars();
            return suspensionDrive.maximumForce;
        }
        set
        {
            UpdateVars();
            suspensionDrive.maximumForce = value;
            suspensionJoint.yDrive = suspensionDrive;
        }
    }

    /// <summary>
    /// UpdateLimitRenderer reads this getter again, but limitRendererLink is already set by then,
    /// so it does not create a second marker.
    /// </summary>
    public Transform limitRenderer
    {
        get
        {
            if (limitRendererLink == null)
            {
                limitRendererLink = Vehicle2DConctructor.CreateSuspensionLimitRenderer();
                limitRendererLink.name = this.name + "_Limit";
                limitRendererLink.GetComponent<Renderer>().enabled = false;
                UpdateLimitRenderer();
            }
                return limitRendererLink;
        }
    }

    #endregion

    #region Privates

    /// <summary>
    /// Copies every limit, limit-spring and Y-drive field from the joint, so values changed
    /// elsewhere are not overwritten by stale copies.
    /// </summary>
    private void UpdateVars()
    {
        this.suspensionLimit.limit = suspensionJoint.linearLimit.limit;
        this.suspensionLimitSpring.damper = suspensionJoint.linearLimitSpring.damper;
        this.suspensionLimitSpring.spring = suspensionJoint.linearLimitSpring.spring;
        this.suspensionLimit.bounciness = suspensionJoint.linearLimit.bounciness;
        this.suspensionDrive.mode = suspensionJoint.yDrive.mode;
        this.suspensionDrive.positionSpring = suspensionJoint.yDrive.positionSpring;
        this.suspensionDrive.positionDamper = suspensionJoint.yDrive.positionDamper;
        this.suspensionDrive.maximumForce = suspensionJoint.yDrive.maximumForce;
        
    }
    
    #endregion
	
}
