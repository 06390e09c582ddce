/*
 * Drives a physics vehicle during play. Awake and Start cache the wheels, nitro flame objects,
 * side cameras and UI objects found by name, and keep only non-kinematic child rigidbodies. Each
 * physics step, unless the game is paused or counting down, passes the current torque to every
 * wheel in Vehicle2DParts and caps each body's speed. Input arrives through SetTorque, SetTilt,
 * StepOnBrake and ReleaseWheels. Boost coroutines change the torque multiplier over time, which
 * only takes effect at the next SetTorque call. Trigger and collision callbacks react to scene
 * objects by tag, including the game-over sequence that deactivates this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[Serializable]
[RequireComponent(typeof(Rigidbody))]
public class Vehicle2D : MonoBehaviour
{
    /// <summary>
    /// Its local position becomes the rigidbody's center of mass in ApplayLimitations.
    /// </summary>
    public Transform COM;
    private Rigidbody _physics;    
    public float tiltPower;
    public float torque;
    /// <summary>
    /// Product of input power and torque, set by SetTorque and handed to every wheel in
    /// FixedUpdate.
    /// </summary>
    protected float _currentTorgue;
    public float _speed;
    protected Vehicle2DParts _parts;
    /// <summary>
    /// After Start this holds only the non-kinematic bodies, which are the ones CalmSpeed clamps.
    /// </summary>
    protected Rigidbody[] rigidbodys;
    private Transform _serviceTransfrom;
    private Vehicle2DModelStats _modelStats;
    GameObject goTrailLeft;
    GameObject goTrailRight;
    Rigidbody rb;
    public GameObject cammain;
    private GameObject[] goSideCam;
    private controls objControls;
    private gameplay ObjGamePlay;
    private PointCheck ObjPointCheck;
    public bool isGameOver, isLevelCleared;
    private float LevelTime;
    /// <summary>
    /// Stays true while a stunt camera is active, so another stunt trigger cannot switch cameras
    /// until OnTriggerExit calls ResetCam.
    /// </summary>
    public bool camchange = false;
    public int Damage = 30;
    public GameObject explosion;
    public GameObject mileExplosion;
    Wheel2D Objwheel;
    Wheel2D ObjWheel2;

    /// <summary>
    /// Cap on the velocity magnitude of each simulated body, applied every physics step by
    /// CalmSpeed.
    /// </summary>
    public float maxSpeed = 13f;

    public float maxWheelsRotationSpeed = 40f;
    public float maxAngularVelocity = 2f;

   
    /// <summary>
    /// Number of side cameras, looked up as "cam0" to "cam" plus one less than this count; with 1,
    /// only "cam0".
    /// </summary>
    private int stuntcamcnt = 1;
    /// <summary>
    /// Index of the side camera picked when a stunt trigger is entered, read again by ResetCam on
    /// exit.
    /// </summary>
    private int tempcam = -1;
    /// <summary>
    /// Cooldown flags for the large and small boosts; each is false while its coroutine runs, which
    /// blocks retriggering.
    /// </summary>
    bool isReady = true;
    bool isReady2 = true;
    /// <summary>
    /// Final pause of every boost coroutine before torque returns to 40.
    /// </summary>
    float waitTime = 3f;
    /// <summary>
    /// Force applied once along the vehicle's right direction when a boost starts.
    /// </summary>
    int forcevalue = 9000;


    void Awake()
    {
        // float.Parse throws if the stored value is not a number.
        LevelTime = float.Parse(CommonFunctions.getGameDictionaryData("level" + main.selectedLevel + "time"));
        // Finding is by exact object name; if an object is missing, GetComponent is called on null
        // and throws.
        Objwheel = GameObject.Find("Forward Wheel").GetComponent<Wheel2D>();
        ObjWheel2 = GameObject.Find("Back Wheel").GetComponent<Wheel2D>();
    }
    // Use this for initialization
    void Start()
    {
        isGameOver = false;
        isLevelCleared = false;
        // GameObject.Find only returns active objects, so the flames are looked up before they are
        // switched off.
        goTrailLeft = GameObject.Find("nos_flameL");
        goTrailRight = GameObject.Find("nos_flameR");
        goTrailLeft.SetActive(false);
        goTrailRight.SetActive(false);

        List<Rigidbody> list = new List<Rigidbody>();

        // Collects every rigidbody under this vehicle, including its own and the wheels', then
        // drops the kinematic ones.
        rigidbodys = transform.GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody i in rigidbodys)
        {

            if (i.isKinematic == false)
            {

                list.Add(i);
            }
        }
        rigidbodys = list.ToArray();
        // Needs the parts component, because it sets the rotation cap of each listed wheel.
        ApplayLimitations();
        goSideCam = new GameObject[stuntcamcnt];
        for (int i = 0; i < stuntcamcnt; i++)
        {
            goSideCam[i] = GameObject.Find("cam" + i);
        }
        objControls = GameObject.Find("controlsUI").GetComponent<controls>();
        ObjGamePlay = GameObject.Find("_scriptObject").GetComponent<gameplay>();
    }

    void Update()
    {
        if (gameplay.isGamePaused || gameplay.isCountDown)
        {
            return;
        }

      
    }

   

    void OnGUI()
    {
        if (gameplay.isCountDown)
        {
            return;
        }
    }

    void playtimeout()
    {
    }


    public virtual void FixedUpdate()
    {

        if (gameplay.isGamePaused || gameplay.isCountDown)
        {
            return;
        }

        
            // Every wheel gets the same torque value; the value changes only through SetTorque.
            foreach (Wheel2D i in this.parts.wheels)
            {
                i.SetTorgue(_currentTorgue);
            }

            // Runs after the torque is set, so speed from this step's forces is capped before
            // _speed is read.
            CalmSpeed();

            // Signed X velocity, so it is negative while the vehicle moves toward negative X.
            _speed = GetComponent<Rigidbody>().velocity.x;




            

    }

    /// <summary>
    /// The input is scaled by the current torque field, e.g. power 1 gives 40 after a boost has
    /// ended and 500 during the first half second of Nitrous.
    /// </summary>
    public void SetTorque(float power)
    {       
        _currentTorgue = power * torque;        
    }

    /// <summary>
    /// Torque around the world Z axis; the sign of power chooses the direction.
    /// </summary>
    public void SetTilt(float power)
    {
        GetComponent<Rigidbody>().AddTorque(Vector3.back * tiltPower * power);
    }

    /// <summary>
    /// ClampMagnitude keeps the direction and only shortens vectors that are too long, e.g.
    /// velocity (12, 9, 0), magnitude 15, with maxSpeed 13 becomes (10.4, 7.8, 0).
    /// </summary>
    public void CalmSpeed()
    {
        foreach (Rigidbody i in rigidbodys)
        {
            i.velocity = Vector3.ClampMagnitude(i.velocity, maxSpeed);
        }
    }

    public void StepOnBrake()
    {
        foreach (Wheel2D i in this.parts.wheels)
        {
            i.Lock();
        }
    }

    public void ReleaseWheels()
    {
        foreach (Wheel2D i in this.parts.wheels)
        {
            i.Release();
        }


    }

    //properties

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

    public Vehicle2DModelStats modelStats
    {
        get
        {
            if (_modelStats == null)
            {
                _modelStats = new Vehicle2DModelStats(this);
            }
            return _modelStats;
        }
    }

    public float mass
    {
        get { return physics.mass; }
        set { physics.mass = value; }
    }

    public float drag
    {
        get { return physics.drag; }
        set { physics.drag = value; }
    }

    public float angularDrag
    {
        get { return physics.angularDrag; }
        set { physics.angularDrag = value; }
    }

    /// <summary>
    /// The setter only moves the COM transform and keeps its Z; the rigidbody's center of mass is
    /// copied from COM in ApplayLimitations.
    /// </summary>
    public Vector2 centerOfMass
    {
        get
        {
            return new Vector2(COM.transform.localPosition.x, COM.transform.localPosition.y);
        }

        set
        {
            Vector3 temp = COM.transform.localPosition;
            temp.x = value.x;
            temp.y = value.y;
            COM.transform.localPosition = temp;
            
        }

    }

    public Vehicle2DParts parts
    {
        get
        {
            if (_parts == null)
            {
                _parts = this.GetComponent<Vehicle2DParts>();
            }
            return _parts;
        }
    }

    /// <summary>
    /// Looks for a child named "Service" and, if none exists, creates one at the vehicle's origin
    /// with unit scale; it holds helper objects such as the center-of-mass and suspension-limit
    /// markers.
    /// </summary>
    public Transform serviceTransfrom
    {
        get
        {
            if (_serviceTransfrom == null)
            {
                _serviceTransfrom = transform.FindChild("Service");
                if (_serviceTransfrom == null)
                {
                    _serviceTransfrom = (new GameObject("Service")).GetComponent<Transform>();
                    _serviceTransfrom.parent = this.gameObject.transform;
                    _serviceTransfrom.localScale = Vector3.one;
                    _serviceTransfrom.localPosition = Vector3.zero;
                }
            }
            return _serviceTransfrom;
        }
    }
    /// <summary>
    /// The getter reads only the COM renderer, while the setter switches every renderer under the
    /// service holder.
    /// </summary>
    public bool serviceOjectRenderer
    {
        get
        {
            return COM.GetComponent<Renderer>().enabled;
        }

        set
        {
            Renderer[] myRenderers = serviceTransfrom.GetComponentsInChildren<Renderer>();
            foreach (Renderer i in myRenderers)
            {
                i.enabled = value;
            }
        }
    }

    public float currentTorgue
    {
        get
        {
            return _currentTorgue;
        }
    }

    public float speed
    {
        get
        {
            return _speed;
        }
    }

    #region privates

    /// <summary>
    /// Applies the center of mass and the body and wheel angular-velocity caps; it runs once from
    /// Start.
    /// </summary>
    protected virtual void ApplayLimitations()
    {
        this.physics.centerOfMass = this.COM.localPosition;
        this.physics.maxAngularVelocity = maxAngularVelocity;

        foreach (Wheel2D i in this.parts.wheels)
        {
            i.physics.maxAngularVelocity = maxWheelsRotationSpeed;
        }
    }
    #endregion
   
    // Nitrous ******************
    IEnumerator Nitrous()
    {
        isReady = false;
        torque = 500f;        
        goTrailLeft.SetActive(true);
        goTrailRight.SetActive(true);
        GetComponent<Rigidbody>().AddForce(transform.right * forcevalue);
        yield return new WaitForSeconds(0.5f);
        torque = 400f;
        yield return new WaitForSeconds(0.5f);
        torque = 300f;
        yield return new WaitForSeconds(0.5f);
        torque = 100f;
        yield return new WaitForSeconds(waitTime);
        goTrailLeft.SetActive(false);
        goTrailRight.SetActive(false);
        isReady = true;
        torque = 40f;

    }

    /// <summary>
    /// Torque timeline: 100, then 80 at 0.1 s, 50 at 0.3 s, 20 at 0.6 s and 40 at 3.6 s with the
    /// default waitTime.
    /// </summary>
    IEnumerator Small_Nitrous()
    {
        isReady2 = false;
        torque = 100f;
        goTrailLeft.SetActive(true);
        goTrailRight.SetActive(true);
        GetComponent<Rigidbody>().AddForce(transform.right * forcevalue);
        yield return new WaitForSeconds(0.1f);
        torque = 80f;
        yield return new WaitForSeconds(0.2f);
        torque = 50f;
        yield return new WaitForSeconds(0.3f);
        torque = 20f;
        yield return new WaitForSeconds(waitTime);
        goTrailLeft.SetActive(false);
        goTrailRight.SetActive(false);
        isReady2 = true;
        torque = 40f;
    }
    /// <summary>
    /// Sets the torque steps, then puts it back to 40 when it ends.
    /// </summary>
    IEnumerator RigAddForce()
    {
        torque = 300f;
        GetComponent<Rigidbody>().AddRelativeForce(Vector3.up * 5000);
        yield return new WaitForSeconds(0.5f);
        torque = 200f;
        yield return new WaitForSeconds(0.5f);
        torque = 100f;
        yield return new WaitForSeconds(0.5f);
        torque = 50f;
        yield return new WaitForSeconds(waitTime);
        torque = 40f;
    }
    /// <summary>
    /// Checks the tags in order and acts on the first match only.
    /// </summary>
    void OnTriggerEnter(Collider collision)
    {       
        if (collision.tag == "tagnos")
        {
            if (isReady)
            {
                ObjGamePlay.auNOS.Play();
                // Started by name, so the string must match the coroutine method's name.
                StartCoroutine("Nitrous");
            }
        }
        else if (collision.tag == "tagnos2")
        {
            if (isReady2)
            {
                ObjGamePlay.auNOS.Play();
                StartCoroutine("Small_Nitrous");
            }
        }
        else if (collision.tag == "stone")
        {

            // The collider is turned off first, so the stone cannot trigger again during the 0.2 s
            // before it is destroyed.
            collision.GetComponent<BoxCollider>().enabled = false;
            ObjGamePlay.auDestroysound.Play();
            Instantiate(explosion, collision.transform.position, transform.rotation);
            Destroy(collision.gameObject, 0.2f);
        }
        else if (collision.tag == "Brick")
        {
            rb = collision.gameObject.AddComponent<Rigidbody>();
        }
        else if(collision.tag == "tagstunt0")
        {
            // The inner tag check is always true here, so a random side camera index is picked
            // each time a switch happens.
            if (!camchange)
            {
                if (collision.tag == "tagstunt0")
                {
                    tempcam = UnityEngine.Random.Range(0, stuntcamcnt);
                }
                changeCam(collision.gameObject);
                camchange = true;
            }

        }
        else if(collision.tag == "tagRotateobj")
        {
            ObjGamePlay.auDestroysound.Play();
            Instantiate(explosion, collision.transform.position, transform.rotation);
            Destroy(collision.gameObject, 0.1f);
        }
        else if (collision.tag == "tagrotate")
        {

            // Starts the object's rotation and turns off its collider, so it reacts only once.
            collision.gameObject.GetComponent<RotateObject>().enabled = true;
            collision.gameObject.GetComponent<BoxCollider>().enabled = false;
        }
        else if (collision.tag == "tagaddforce")
        {
            StartCoroutine("RigAddForce");
        }

        else if(collision.tag == "Finish")
        {
            // Together the two checks let the level clear only when neither flag is set, e.g.
            // isGameOver true with isLevelCleared false returns at the first check.
            if (!objControls.isLevelCleared && objControls.isGameOver)
            {
                return;
            }
            if (objControls.isLevelCleared)
            {
                return;
            }
            ObjGamePlay.ShowGameCleared();
        }
    }

    /// <summary>
    /// Containers, "tagC" objects and roofs become dynamic or are destroyed when the vehicle leaves
    /// their trigger.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if(other.tag == "tagstunt0")
        {
            ResetCam(other.gameObject);
        }
        else if (other.tag == "tagContainer")
        {

            rb = other.gameObject.AddComponent<Rigidbody>();
            other.gameObject.GetComponent<Rigidbody>().drag = 6;
            
            // The first line replaces any existing constraints and the next two add to them, so
            // the container can only move along Y, with drag slowing the fall.
            other.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX;
            other.gameObject.GetComponent<Rigidbody>().constraints |= RigidbodyConstraints.FreezePositionZ;
            other.gameObject.GetComponent<Rigidbody>().constraints |= RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;          
        }
        else if (other.tag == "tagC")
        {
            rb = other.gameObject.AddComponent<Rigidbody>();
            other.gameObject.GetComponent<Rigidbody>().mass = 100;
        }
        else if(other.tag == "roof")
        {
            ObjGamePlay.auDestroysound.Play();
            Instantiate(explosion, other.transform.position, transform.rotation);
            Destroy(other.gameObject, 0.2f);
        }
    }

    /// <summary>
    /// Roofs break on contact, "tagGameover" objects end the run, and any other impact faster than
    /// 2 plays a sound chosen by the other object's name.
    /// </summary>
    void OnCollisionEnter(Collision other)
    {
        if(other.gameObject.tag == "roof")
            {
            ObjGamePlay.auDestroysound.Play();
            Instantiate(explosion, other.gameObject.transform.position, transform.rotation);
            Destroy(other.gameObject, 0.05f);
        }
        else if (other.gameObject.tag == "tagGameover")
        {
            // Ignored only when the level is already cleared and the game is not over.
            if (!objControls.isGameOver && objControls.isLevelCleared)
            {
                return;
            }
            // Shows the burning truck at the vehicle's pose and pushes it up, with the two wheels
            // of each axle pushed in opposite directions.
            ObjGamePlay.goBurnTruck.transform.position = transform.position;
            ObjGamePlay.goBurnTruck.transform.rotation = transform.rotation;
            ObjGamePlay.goBurnTruck.SetActive(true);
            ObjGamePlay.goBurnTruck.GetComponent<Rigidbody>().AddForce(Vector3.up * 10000);
            ObjGamePlay.goBurnTruck.transform.FindChild("BackWheel" + "/" + "wh1" ).GetComponent<Rigidbody>().AddForce(Vector3.left * 50);
            ObjGamePlay.goBurnTruck.transform.FindChild("BackWheel" + "/" + "wh2" ).GetComponent<Rigidbody>().AddForce(Vector3.right* 50);
            ObjGamePlay.goBurnTruck.transform.FindChild("ForwardWheel" + "/" + "wh1" ).GetComponent<Rigidbody>().AddForce(Vector3.right * 50);
            ObjGamePlay.goBurnTruck.transform.FindChild("ForwardWheel" + "/" + "wh2" ).GetComponent<Rigidbody>().AddForce(Vector3.left * 50);
           
            cammain.GetComponent<Camera>().fieldOfView = 100;
           
            Instantiate(mileExplosion,new Vector3(transform.position.x,transform.position.y + 1,transform.position.z), transform.rotation);
            // Clearing the joints' connected bodies detaches both wheels before they get their
            // upward push.
            Objwheel.GetComponent<ConfigurableJoint>().connectedBody = null;
            ObjWheel2.GetComponent<ConfigurableJoint>().connectedBody = null;

            GetComponent<Rigidbody>().AddForce(transform.up * 7000);
            Objwheel.GetComponent<Rigidbody>().AddForce(transform.up * 2000);
            ObjWheel2.GetComponent<Rigidbody>().AddForce(transform.up * 2000);
            ObjGamePlay.Showgameover(2);
            Destroy(other.gameObject, 0.05f);
            // Deactivating this object stops its updates and physics callbacks.
            this.gameObject.SetActive(false);
        }
        else if (other.relativeVelocity.magnitude > 2.0f)
        {
            // These are separate checks, so a name matching several words plays several sounds.
            if (other.gameObject.name.Contains("container") || other.gameObject.name.Contains("Container"))
            {
                ObjGamePlay.auCollisionMetal.Play();
            }
            if (other.gameObject.name.Contains("roof"))
            {
                ObjGamePlay.auCollisionWooden.Play();
            }
            if (other.gameObject.name.Contains("stone"))
            {
                ObjGamePlay.auCollisionStone.Play();
            }
        }
    }

    /// <summary>
    /// Turns off the main camera and turns on the side camera chosen on trigger entry.
    /// </summary>
    void changeCam(GameObject go)
    {
        cammain.GetComponent<Camera>().enabled = false;
        if (go.tag == "tagstunt0")
        {
            goSideCam[tempcam].GetComponent<Camera>().enabled = true;
        }
    }

    /// <summary>
    /// Restores the main camera and clears camchange, so the next stunt trigger can switch cameras
    /// again.
    /// </summary>
    void ResetCam(GameObject go)
    {
        if (go.tag == "tagstunt0")
        {
            goSideCam[tempcam].GetComponent<Camera>().enabled = false;
        }
     
        cammain.GetComponent<Camera>().enabled = true;
        camchange = false;
    }
}
