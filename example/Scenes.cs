// The game's two scenes, "menu" and "gameplay", laid out in code the way the scene files would hold them:
// only the objects, names, tags and public fields that the scripts use. All art is blank.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the menu and gameplay scenes in code and registers them with Engine under "menu" and
/// "gameplay". Small helpers create named objects under a parent. Each scene wires what it makes
/// straight into the public fields of its controller scripts: main on the menu camera, and controls
/// and gameplay in the game scene. Button adds every ObserverCollider it creates to a caller's
/// list, which becomes a collider array, with screen buttons kept apart from popup buttons. Names,
/// tags and positions match what those scripts and Player's Show, Look, Touch and Contact look up,
/// so renaming an object can break a lookup.
/// </summary>
public static class Scenes
{
    public static void Add()
    {
        // Menu and Gameplay are passed as methods and are not called here.
        Engine.AddScene("menu", Menu);
        Engine.AddScene("gameplay", Gameplay);
    }

    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        // The parent is set before localPosition because Unity keeps the world position when the
        // parent changes; this order makes x, y and z relative to the parent.
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static GameObject Art(string name, GameObject parent, float scale = 1)
    {
        GameObject go = Obj(name, parent);
        // Each art object gets its own material named after it, so Look and Show can print which
        // art is showing.
        go.AddComponent<MeshRenderer>().material = new Material(name);
        // Only x and y take the scale, while z stays 1. A scale of 0 makes the art invisible,
        // which is how unearned stars start out.
        go.transform.localScale = new Vector3(scale, scale, 1);
        return go;
    }

    static GameObject Button(string name, GameObject parent, List<ObserverCollider> colliders, float x = 0, float y = 0)
    {
        GameObject go = Obj(name, parent, x, y);
        // Touch in Player needs the ObserverCollider, and Show lists a button only while this
        // collider is enabled.
        go.AddComponent<BoxCollider>();
        go.AddComponent<MeshRenderer>();
        colliders.Add(go.AddComponent<ObserverCollider>());
        return go;
    }

    static TextMesh Text(string name, GameObject parent)
    {
        return Obj(name, parent).AddComponent<TextMesh>();
    }

    static GameObject Popup(string name)
    {
        GameObject go = Obj(name);
        // Popups are root objects collapsed to zero scale on x and y; their "popup" name prefix is
        // what Show uses to list them.
        go.transform.localScale = new Vector3(0, 0, 1);
        return go;
    }

    static AudioSource Sound(string name, GameObject parent)
    {
        return Obj(name, parent).AddComponent<AudioSource>();
    }

    static void Menu()
    {
        GameObject camera = Obj("MenuCamera", null, 8, 2.9f, -3);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        main m = camera.AddComponent<main>();
        // Screen buttons and popup buttons go into separate lists, which become allColliders and
        // PopupColliders at the end of Menu.
        var buttons = new List<ObserverCollider>();
        var popupButtons = new List<ObserverCollider>();
        m.matBtnNormal = new Material("btnNormal");
        m.matBtnPress = new Material("btnPress");
        m.matsoundon = new Material("soundOn");
        m.matsoundoff = new Material("soundOff");
        m.auButton = Sound("ButtonSound", camera);

        m.goMenuUI = Obj("MenuUI");
        foreach (string name in new[] { "btnPlay", "btnLeaderBoard", "btnMoreGames", "btnRate", "btnSound" })
            Button(name, m.goMenuUI, buttons);
        // The button is looked up after the loop because the loop keeps no references. Its "img"
        // child is what Show finds as "btnSound/img".
        m.trBtnSound = m.goMenuUI.transform.Find("btnSound");
        Art("img", m.trBtnSound.gameObject);
        m.tmTotalScore = Text("TotalScore", m.goMenuUI);
        m.tmTotalStar = Text("TotalStars", m.goMenuUI);

        m.goVehicleUI = Obj("VehicleUI");
        m.trBtnTBack = Button("btnbacktomenu", m.goVehicleUI, buttons).transform;
        m.trBtnTNext = Button("btnnextvehicle", m.goVehicleUI, buttons).transform;
        m.trBtnTPrev = Button("btnprevvehicle", m.goVehicleUI, buttons).transform;
        m.trBtTGo = Button("btngotolevels", m.goVehicleUI, buttons).transform;
        m.tmTotalStartTruckSel = Text("TotalStarsTruckSel", m.goVehicleUI);
        m.trUnlockCar = Obj("UnlockTruck", m.goVehicleUI).transform;
        // This sets the world position after parenting; VehicleUI sits at the origin, so the local
        // position is the same.
        m.trUnlockCar.position = new Vector3(0, -5, 15);
        m.tmtruckunlockstars = Text("TruckUnlockStars", m.trUnlockCar.gameObject);
        // The truck and level screens start inactive, leaving MenuUI as the active screen.
        m.goVehicleUI.SetActive(false);

        // Level button i sits on page i / 12, each page 10 units wide.
        m.goLevelUI = Obj("LevelUI");
        m.trBtnLBack = Button("btnbacktoTrucks", m.goLevelUI, buttons).transform;
        m.trBtnLNext = Button("btnnextLevel", m.goLevelUI, buttons).transform;
        m.trBtnLPrev = Button("btnprevLevel", m.goLevelUI, buttons).transform;
        m.goLevels = Obj("Levels", m.goLevelUI);
        m.levels = new GameObject[CommonFunctions.totalLevels];
        for (int i = 0; i < m.levels.Length; i++)
        {
            // Each page has four columns 2 units apart and three rows 1 unit apart, all in integer
            // arithmetic. Level 17 is on page 1, column 1 and row 1, so x = 10 + 2 = 12 and y =
            // -1.
            GameObject level = m.levels[i] = Button(i.ToString(), m.goLevels, buttons, i / 12 * 10 + i % 4 * 2, -(i % 12 / 4));
            // The "level" tag keeps these buttons out of Show's button list.
            level.tag = "level";
            Art("lock", level);
            Art("unlock", level);
            // Stars start at scale 0, so Earned counts none until one is scaled up; the starw
            // copies sit at 0.3.
            for (int j = 0; j < 3; j++) Art("star" + j, level, 0);
            for (int j = 0; j < 3; j++) Art("starw" + j, level, 0.3f);
        }
        // The array has one slot more than there are pages: the dots fill the first slots and the
        // marker takes the last.
        m.trLevelPaging = new Transform[CommonFunctions.totalLevelPages + 1];
        for (int i = 0; i < CommonFunctions.totalLevelPages; i++)
            m.trLevelPaging[i] = Art("page" + i, m.goLevelUI).transform;
        for (int i = 0; i < CommonFunctions.totalLevelPages; i++)
            m.trLevelPaging[i].localPosition = new Vector3(i - 2.5f, -2.25f, 0);
        m.trLevelPaging[CommonFunctions.totalLevelPages] = Art("pagemarker", m.goLevelUI).transform;
        m.goLevelUI.SetActive(false);

        m.popupExit = Popup("popupexit");
        Button("btnexityes", m.popupExit, popupButtons);
        Button("btnexitno", m.popupExit, popupButtons);
        m.popupNoAds = Popup("popupnoads");
        Button("btnnoadsback", m.popupNoAds, popupButtons);
        m.popupunlocklevel = Popup("popupunlocklevel");
        Button("btnvideoyes", m.popupunlocklevel, popupButtons);
        Button("btnvideono", m.popupunlocklevel, popupButtons);
        // The loading popup has no buttons.
        m.popupLoading = Popup("popuploading");
        m.allColliders = buttons.ToArray();
        m.PopupColliders = popupButtons.ToArray();
    }

    /// <summary>
    /// The vehicle kit's placeholder prefabs: the centre of mass marker, the suspension limit marker, and a
    /// suspension joint holding its wheel.
    /// </summary>
    public static void Kit()
    {
        // Kit only makes these objects and registers them under "V2DObjects/" paths; Gameplay
        // calls it before any truck is built.
        GameObject com = Art("COM", null);
        Resources.Add("V2DObjects/COM", com);
        Resources.Add("V2DObjects/SuspensionLmitRenderer", Art("SuspensionLmitRenderer", null));
        GameObject joint = Obj("SuspensionJoint");
        Rigidbody body = joint.AddComponent<Rigidbody>();
        ConfigurableJoint suspension = joint.AddComponent<ConfigurableJoint>();
        // The suspension may travel 0.3 units and is pulled back by a position drive with spring
        // 500, damper 20 and at most 1000 force.
        suspension.linearLimit.limit = 0.3f;
        suspension.yDrive = new JointDrive { mode = JointDriveMode.Position, positionSpring = 500, positionDamper = 20, maximumForce = 1000 };
        joint.AddComponent<Suspension2D>();
        GameObject wheel = Art("Wheel", joint);
        wheel.AddComponent<Rigidbody>();
        // The wheel hangs from the joint object's own Rigidbody.
        wheel.AddComponent<ConfigurableJoint>().connectedBody = body;
        wheel.AddComponent<BoxCollider>();
        wheel.AddComponent<Wheel2D>();
        Resources.Add("V2DObjects/SuspensionJoint", joint);
    }

    static void Gameplay()
    {
        Kit();
        GameObject camera = Obj("Main Camera", null, 0, 2, -20);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        SmoothFollow follow = camera.AddComponent<SmoothFollow>();
        // SmoothFollow starts switched off and uses the camera on this same object.
        follow.enabled = false;
        follow.camMain = camera.GetComponent<Camera>();
        // The level label sits under CamUI, a child of the camera, so Show never lists CamUI as a
        // screen.
        TextMesh levelLabel = Text("txt_Level", Obj("CamUI", camera));
        Obj("cam0").AddComponent<Camera>().enabled = false;

        GameObject hud = Obj("controlsUI");
        controls c = hud.AddComponent<controls>();
        var hudButtons = new List<ObserverCollider>();
        // The HUD buttons sit under Allbtn, which is made as a zero-scale popup and then moved
        // under controlsUI. Its name lacks the "popup" prefix, so Show does not list it as a
        // popup.
        c.Allbtn = Popup("Allbtn");
        c.Allbtn.transform.parent = hud.transform;
        foreach (string name in new[] { "btnGas", "btnBrake", "btnTiltFront", "btnTiltBack" }) Button(name, c.Allbtn, hudButtons);
        c.allColliders = hudButtons.ToArray();
        c.dispTime = Text("TimeLeft", hud);

        GameObject script = Obj("_scriptObject");
        gameplay g = script.AddComponent<gameplay>();
        g.dispLevel = levelLabel;
        g.matBtnNormal = new Material("btnNormal");
        g.matBtnPress = new Material("btnPress");
        g.aubutton = Sound("ButtonSound", script);
        g.aubg = Sound("Music", script);
        g.auDestroysound = Sound("DestroySound", script);
        g.auGameOverSound = Sound("GameOverSound", script);
        g.auWinSound = Sound("WinSound", script);
        g.auCollisionMetal = Sound("CollisionMetal", script);
        g.auCollisionWooden = Sound("CollisionWooden", script);
        g.auCollisionStone = Sound("CollisionStone", script);
        g.auNOS = Sound("NOS", script);
        g.auLighBeep = Sound("LightBeep", script);
        // The three skyboxes are kept in this order; Show prints the name of whichever one
        // RenderSettings.skybox holds.
        g.matSkyBox = new[] { new Material("SkyDay"), new Material("SkySnow"), new Material("SkySea") };
        g.Forest = Obj("Forest");
        g.Port = Obj("Port");
        g.Desert = Obj("Desert");
        g.Beach = Obj("Beach");
        g.Railway = Obj("Railway");
        g.Winter = Obj("Winter");
        // All six environments start inactive.
        foreach (GameObject environment in new[] { g.Forest, g.Port, g.Desert, g.Beach, g.Railway, g.Winter }) environment.SetActive(false);

        // Level n ends at its "endpos", further along for later levels.
        g.levels = new GameObject[CommonFunctions.totalLevels];
        for (int i = 0; i < g.levels.Length; i++)
        {
            // Names are 1-based while the array is 0-based: levels[0] is "level1".
            g.levels[i] = Obj("level" + (i + 1));
            // endpos x = 200 + 10 * i, so level1 ends at 200 and level5 at 240.
            Obj("endpos", g.levels[i], 200 + 10 * i);
            g.levels[i].SetActive(false);
        }
        // The finish piece sits at x 0 with the tag Finish.
        g.finishlPos = Piece("Finish", "Finish", 0);
        g.goStartSignal = Obj("StartSignal");
        GameObject board = Obj("lightboard1", g.goStartSignal, 0, 5);
        // All four lights start off; Show reports how many are on.
        for (int i = 0; i < 4; i++) Art("light" + i, board).GetComponent<Renderer>().enabled = false;
        g.goBurnTruck = Obj("BurnTruck");
        g.goBurnTruck.AddComponent<Rigidbody>();
        foreach (string axle in new[] { "BackWheel", "ForwardWheel" })
        {
            GameObject wheels = Obj(axle, g.goBurnTruck);
            // The burnt truck has two axles of two wheels each, and every wheel has its own
            // Rigidbody.
            foreach (string wheel in new[] { "wh1", "wh2" }) Obj(wheel, wheels).AddComponent<Rigidbody>();
        }
        g.goBurnTruck.SetActive(false);

        var popupButtons = new List<ObserverCollider>();
        g.PopupGameover = Popup("popuplevelfailed");
        Text("lblTotalscore", g.PopupGameover);
        Text("lblTime", g.PopupGameover);
        Button("btnLFRestart", g.PopupGameover, popupButtons);
        Button("btnLFhome", g.PopupGameover, popupButtons);
        g.PopupLevelCleared = Popup("popuplevelcleared");
        Text("lblScore", g.PopupLevelCleared);
        // Both result popups hold a "lblTotalscore" and a "lblTime", so a lookup by name such as
        // Look finds only one of each.
        Text("lblTotalscore", g.PopupLevelCleared);
        Text("lblTime", g.PopupLevelCleared);
        g.tmGOCash = Text("Cash", g.PopupLevelCleared);
        // The three "stary" stars start at scale 0; Show reads them through Earned to print this
        // popup's stars.
        for (int i = 0; i < 3; i++) Art("stary" + i, g.PopupLevelCleared, 0);
        Button("btnLCNext", g.PopupLevelCleared, popupButtons);
        Button("btnLCRestart", g.PopupLevelCleared, popupButtons);
        Button("btnLChome", g.PopupLevelCleared, popupButtons);
        g.PopupLoding = Popup("popuploading");
        g.PopupGameEnd = Popup("popupgameend");
        Button("btnGEhome", g.PopupGameEnd, popupButtons);
        Button("btnGELevel", g.PopupGameEnd, popupButtons);
        Button("btnGERateus", g.PopupGameEnd, popupButtons);
        g.PopupunlockTruck = Popup("popupunlocktruck");
        g.tmUnlockTruckMsg = Text("UnlockTruckMsg", g.PopupunlockTruck);
        Button("btnUnlockTruckYes", g.PopupunlockTruck, popupButtons);
        // All gameplay popup buttons share one array; the HUD buttons are kept in
        // controls.allColliders instead.
        g.PopupColliders = popupButtons.ToArray();

        GameObject explosion = Art("Explosion", null), mileExplosion = Art("MileExplosion", null);
        Resources.Add("Effects/Explosion", explosion);
        // The same two effect objects are registered under "Effects/" paths and also handed to
        // every truck.
        Resources.Add("Effects/MileExplosion", mileExplosion);
        g.MonsterCar = new GameObject[CommonFunctions.totalMonsterTrucks];
        // One truck is made for each of totalMonsterTrucks, after Kit and before the track.
        for (int i = 0; i < g.MonsterCar.Length; i++) g.MonsterCar[i] = Truck(i, camera, explosion, mileExplosion);
        Track();
    }

    /// <summary>A truck of the kit, "player" + i, with its wheels renamed as the scripts look them up.</summary>
    static GameObject Truck(int i, GameObject camera, GameObject explosion, GameObject mileExplosion)
    {
        Vehicle2DConctructor.CreateVehicle2D();
        // CreateVehicle2D leaves a new object named "New Vehicle". Renaming it at once to "player"
        // + i means Find meets only the newest one on the next call.
        GameObject go = GameObject.Find("New Vehicle");
        go.name = "player" + i;
        // Player.Contact finds the player's truck by this tag.
        go.tag = "Player";
        go.AddComponent<BoxCollider>();
        go.AddComponent<AudioSource>();
        go.GetComponent<Rigidbody>().mass = 50;
        Vehicle2D vehicle = go.GetComponent<Vehicle2D>();
        vehicle.torque = 40;
        vehicle.tiltPower = 100;
        vehicle.cammain = camera;
        vehicle.explosion = explosion;
        vehicle.mileExplosion = mileExplosion;
        // Wheel 0 is moved 1.5 units forward as "Forward Wheel" and wheel 1 1.5 units back as
        // "Back Wheel", both 0.5 below the body. Each move is applied to the wheel's parent.
        Vehicle2DConctructor.AddWheel(vehicle);
        Vehicle2DConctructor.AddWheel(vehicle);
        vehicle.parts.wheels[0].transform.parent.localPosition = new Vector3(1.5f, -0.5f, 0);
        vehicle.parts.wheels[0].SetName("Forward Wheel");
        vehicle.parts.wheels[1].transform.parent.localPosition = new Vector3(-1.5f, -0.5f, 0);
        vehicle.parts.wheels[1].SetName("Back Wheel");
        Obj("nos_flameL", go);
        Obj("nos_flameR", go);
        // Every truck starts inactive.
        go.SetActive(false);
        return go;
    }

    static GameObject Piece(string name, string tag, float x)
    {
        // A track piece is a root object at x along the track, with a tag and a BoxCollider;
        // Player.Contact refuses it while that collider is disabled.
        GameObject go = Obj(name, null, x);
        go.tag = tag;
        go.AddComponent<BoxCollider>();
        return go;
    }

    /// <summary>One object for each tag or name the truck reacts to, a second of each that breaks, and the track pieces.</summary>
    static void Track()
    {
        Piece("nos", "tagnos", 20);
        Piece("nos2", "tagnos2", 25);
        // Pairs such as stone and stone2 share a tag, so a lookup by tag reaches only one of them,
        // while their names reach each one.
        Piece("stone", "stone", 30);
        Piece("stone2", "stone", 32);
        Piece("brick", "Brick", 35);
        Piece("stuntzone", "tagstunt0", 40);
        Piece("rotateobj", "tagRotateobj", 45);
        Piece("rotateobj2", "tagRotateobj", 47);
        GameObject rotator = Piece("rotator", "tagrotate", 50);
        rotator.AddComponent<AudioSource>();
        RotateObject rotate = rotator.AddComponent<RotateObject>();
        // The rotator starts with RotateObject disabled, set to turn about z at 90 and to use the
        // AudioSource added above.
        rotate.enabled = false;
        rotate.rotaionAxis = "z";
        rotate.rotationSpeed = 90;
        rotate.isAudioSource = true;
        Piece("booster", "tagaddforce", 55);
        Piece("container", "tagContainer", 60);
        Piece("crate", "tagC", 65);
        Piece("roof", "roof", 70);
        Piece("roof2", "roof", 71);
        // roofbeam and the three scripted pieces below are Untagged, so only their names reach
        // them.
        Piece("roofbeam", "Untagged", 72);
        Piece("mine", "tagGameover", 75);

        GameObject checkpoint = Piece("checkpoint", "Untagged", 80);
        // The checkpoint is tilted 15 degrees about z; its swappoint is a separate root object at
        // the origin.
        checkpoint.transform.rotation = Quaternion.Euler(0, 0, 15);
        checkpoint.AddComponent<PointCheck>().swappoint = Obj("swappoint").transform;
        Piece("turnpoint", "Untagged", 85).AddComponent<RotateCheck_point>();
        Piece("punchblock", "Untagged", 90).AddComponent<Punch_posiotion>();
        Light light = Obj("lamp1", null, 95, 3).AddComponent<Light>();
        // Both lamps start with their light off, and each lamp is linked to its own flicker
        // script.
        light.enabled = false;
        light.gameObject.AddComponent<Flickiring>().linkedLight = light;
        light = Obj("lamp2", null, 100, 3).AddComponent<Light>();
        light.enabled = false;
        light.gameObject.AddComponent<Flickiring_light>().linkedLight = light;
    }
}
