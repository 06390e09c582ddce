/*
 * Plays short scripted sessions on track levels and on scenes registered for each test, then
 * checks each piece by its outcome: rotators, checkpoints, punch blocks, flickering lamps, scene
 * loading, a spacebar lerp and the two-wheeled vehicle kit. Each test starts a level or loads a
 * scene, drives time and events through Do, and reads transforms and components back. Build
 * registers a "workshop" scene whose callback assembles a vehicle and then passes it to the test's
 * own setup before any assertion runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TrackTests : Play
{
    [Fact]
    public void RotateObjectSpinsOnceEnabledAndPlaysItsSound()
    {
        Level(0, 0, "wait 0.5");
        // Before the rotator is entered, it has not turned even after half a second.
        Assert.Equal(0, At("rotator").eulerAngles.z);
        Assert.Contains("sound: rotator", Do("enter rotator", "wait 1"));
        // One second after being entered, the rotator's z angle lies between 200 and 300 degrees,
        // so it has turned part of the way within that window.
        Assert.InRange(At("rotator").eulerAngles.z, 200, 300);
    }

    [Fact]
    public void PointCheckHandsItsPoseToTheSwapPointAndGoes()
    {
        Level(0, 0, "enter checkpoint");
        // After the checkpoint is entered, the swap point sits at x 80 and is turned 15 degrees
        // about z, and the checkpoint itself no longer exists.
        Assert.Equal(new Vector3(80, 0, 0), At("swappoint").position);
        Assert.Equal(15, At("swappoint").eulerAngles.z, 3);
        Assert.Contains("Nothing is named 'checkpoint'", Do("look checkpoint"));
    }

    [Fact]
    public void RotateCheckPointTurnsOnceOnly()
    {
        Level(0, 0, "enter turnpoint");
        Assert.Equal(90, At("turnpoint").eulerAngles.z, 3);
        // A second entry is refused and the angle stays at 90, so the turn happens only once.
        Assert.Contains("'turnpoint' can't be met now", Do("enter turnpoint"));
        Assert.Equal(90, At("turnpoint").eulerAngles.z, 3);
    }

    [Fact]
    public void PunchPositionPunchesUpAndPushesThePlayerOn()
    {
        Level(0, 0, "enter nos");
        Rigidbody truck = Get<Rigidbody>("player0");
        float speed = truck.velocity.x;
        // Within 0.1 s of the crash, the block is above y 1 and the truck is faster than before.
        Do("crash punchblock", "wait 0.1");
        Assert.True(At("punchblock").position.y > 1);
        Assert.True(truck.velocity.x > speed);
        Do("wait 0.3");
        // By 0.4 s after the crash, the block is back at y 0.
        Assert.Equal(0, At("punchblock").position.y, 3);
    }

    [Fact]
    public void LightsFlickerOnAfterTwoSecondsThenThreeOnAndOneAndAHalfOff()
    {
        // Traced timeline: the lamps come on at 2 s, go off at 5 s after three seconds lit, and
        // come on again at 6.5 s, so the checks at 1.5, 2.7, 5.7 and 7.2 s each fall inside a
        // single phase.
        Level(0, 0, "wait 1.5");
        Light[] lights = { Get<Light>("lamp1"), Get<Light>("lamp2") };
        Assert.All(lights, l => Assert.False(l.enabled));
        Do("wait 1.2");
        Assert.All(lights, l => Assert.True(l.enabled));
        Do("wait 3");
        Assert.All(lights, l => Assert.False(l.enabled));
        Do("wait 1.5");
        Assert.All(lights, l => Assert.True(l.enabled));
    }

    [Fact]
    public void LodingLoadsTheGameplayScene()
    {
        Engine.AddScene("loading", () => new GameObject("Loading").AddComponent<Loding>());
        Engine.Load("loading");
        // At 0.1 s the loading scene is still current, and by 0.6 s it has switched to gameplay.
        Do("wait 0.1");
        Assert.Equal("loading", Engine.scene);
        Do("wait 0.5");
        Assert.Equal("gameplay", Engine.scene);
    }

    [Fact]
    public void SpaceMovesTheObjectTenUnitsForwardOverOneSecond()
    {
        Engine.AddScene("lerp", () => new GameObject("Box").AddComponent<LerpOnSpacebarScript>());
        Engine.Load("lerp");
        Input.Press(KeyCode.Space);
        Do("wait 0.5");
        // Halfway through the second, z lies between 2 and 8, and at 1.2 s the box sits exactly at
        // z 10, so the motion ends at the target rather than past it.
        Assert.InRange(At("Box").position.z, 2, 8);
        Do("wait 0.7");
        Assert.Equal(new Vector3(0, 0, 10), At("Box").position);
    }

    /// <summary>A vehicle of the kit with two wheels, built in a scene of its own.</summary>
    static Vehicle2D Build(System.Action<Vehicle2D> then)
    {
        // The vehicle is assigned inside the scene callback, and the method returns whatever value
        // it holds after Engine.Load.
        Vehicle2D vehicle = null;
        Engine.AddScene("workshop", () =>
        {
            Scenes.Kit();
            // Because "New Vehicle" already exists, the constructed vehicle is looked up as "New
            // Vehicle 1".
            new GameObject("New Vehicle");
            Vehicle2DConctructor.CreateVehicle2D();
            vehicle = GameObject.Find("New Vehicle 1").GetComponent<Vehicle2D>();
            Vehicle2DConctructor.AddWheel(vehicle);
            Vehicle2DConctructor.AddWheel(vehicle);
            // The then callback runs after both wheels are added, so setup code can use wheels[0]
            // and wheels[1].
            then(vehicle);
        });
        Engine.Load("workshop");
        return vehicle;
    }

    [Fact]
    public void BuildsVehiclesWithWheelsOnSuspensionsReadAndWrittenThroughTheJoint()
    {
        GameObject fromPrefab = null;
        Vehicle2D vehicle = Build(v =>
        {
            GameObject body = new GameObject("Body");
            body.AddComponent<Vehicle2D>();
            Resources.Add("Trucks/Body", body);
            Vehicle2DConctructor.CreateVehicle2DFromPrefab("Trucks/Body");
            // The prefab-built vehicle is the third "New Vehicle" object, hence the suffix 2.
            fromPrefab = GameObject.Find("New Vehicle 2");
            fromPrefab.SetActive(false);
            v.gameObject.SetActive(false);
        });
        Assert.Equal("CenterOfMass", fromPrefab.GetComponent<Vehicle2D>().COM.name);
        Assert.Equal(new[] { "Wheel", "Wheel 1" }, vehicle.parts.wheels.Select(w => w.name));
        Assert.Equal("CenterOfMass", vehicle.COM.name);
        Assert.Equal(vehicle.serviceTransfrom, vehicle.COM.parent);
        Assert.False(vehicle.COM.GetComponent<Renderer>().enabled);
        // Freezing the Z position and the X and Y rotations keeps the body moving in the XY plane
        // and turning only about Z.
        Assert.Equal(RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY, vehicle.physics.constraints);

        vehicle.parts.wheels[1].SetName("Back Wheel");
        Suspension2D suspension = vehicle.parts.wheels[1].transform.parent.GetComponent<Suspension2D>();
        // Renaming a wheel also renames its suspension and its limit marker, using suffixes.
        Assert.Equal("Back Wheel_Suspension", suspension.name);
        Assert.Equal("Back Wheel_Limit", suspension.limitRenderer.name);
        suspension.Spring = 800;
        suspension.Damper = 30;
        suspension.maximumForce = 2000;
        suspension.Limit = 0.4f;
        ConfigurableJoint joint = suspension.suspensionJoint;
        Assert.Equal(800, joint.yDrive.positionSpring);
        Assert.Equal(30, joint.yDrive.positionDamper);
        Assert.Equal(2000, joint.yDrive.maximumForce);
        Assert.Equal(new Vector3(0, 0.4f, 0), joint.targetPosition);
        // The stroke is twice the limit: 2 × 0.4 = 0.8.
        Assert.Equal(0.8f, suspension.Stroke, 3);
        Assert.Equal(suspension.transform.position + suspension.transform.up * 0.4f, suspension.limitRenderer.position);
        // Writing the joint's drive directly changes Spring, which shows that Spring is read back
        // from the joint.
        joint.yDrive = new JointDrive { positionSpring = 50 };
        Assert.Equal(50, suspension.Spring);
    }

    [Fact]
    public void ModelStatsCountWhatStandsOutsideTheServiceHolder()
    {
        Mesh wheelMesh = new Mesh { vertexCount = 20, triangles = new int[60] };
        Vehicle2D vehicle = Build(v =>
        {
            v.parts.wheels[0].SetName("Forward Wheel");
            v.parts.wheels[1].SetName("Back Wheel");
            foreach (Wheel2D wheel in v.parts.wheels) wheel.gameObject.AddComponent<MeshFilter>().sharedMesh = wheelMesh;
            GameObject body = new GameObject("Body");
            body.transform.parent = v.transform;
            body.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertexCount = 8, triangles = new int[36] };
            body.AddComponent<MeshRenderer>().material = new Material("Paint") { mainTexture = new Texture() };
            body.AddComponent<Animation>();
        });
        Vehicle2DModelStats stats = vehicle.modelStats;
        Assert.Equal(2, stats.colliders.Length);
        Assert.Equal(new[] { "Forward Wheel", "Back Wheel", "Body" }, stats.renderers.Select(r => r.name));
        // The two wheels share one mesh, so the meshes array counts that mesh once, plus the body
        // mesh, for a total of 2.
        Assert.Equal(2, stats.meshes.Length);
        // Vertices are counted per renderer: 20 + 20 for the two wheels plus 8 for the body gives
        // 48.
        Assert.Equal(48, stats.verts);
        // Triangles are index counts divided by three: 60/3 = 20 per wheel and 36/3 = 12 for the
        // body, so 20 + 20 + 12 = 52.
        Assert.Equal(52, stats.tris);
        Assert.Equal(new[] { "Wheel", "Paint" }, stats.materials.Select(m => m.name));
        Assert.Single(stats.animations);
        Assert.Equal(2, stats.textures.Length);
    }
}
