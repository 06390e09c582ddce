using UnityEngine;
using System;
using System.Diagnostics;

/// <summary>
/// The gameplay HUD on "controlsUI": its buttons drive the truck, and it keeps the level's clock. The
/// buttons stay shrunk inside Allbtn until gameplay.startGame grows it and starts the stopwatch.
/// </summary>
public class controls : MonoBehaviour {

	// Set by the game-end popup's level button, read and cleared by main.Start.
	public static bool showLevelSelection;
	public ObserverCollider[] allColliders;
	public GameObject Allbtn;
	public TextMesh dispTime;
	public Stopwatch stopWatch = new Stopwatch();
	// The level's time limit in milliseconds; the level table holds seconds.
	public int targetTime;
	public TimeSpan tsTimeLeft;
	public bool isGameOver, isLevelCleared;
	const string strTIME = "{0:D2}:{1:D2}";
	float tilt;
	private gameplay ObjGamePlay;

	void Start () {
		targetTime = int.Parse(CommonFunctions.getGameDictionaryData("level" + main.selectedLevel + "time")) * 1000;
		ObjGamePlay = GameObject.Find("_scriptObject").GetComponent<gameplay>();
		// Buttons are routed by their GameObject name, as in the other scripts.
		foreach (ObserverCollider oc in allColliders)
		{
			oc.TouchDown += processButtonsDown;
			oc.TouchUp += processButtonsUp;
		}
	}

	/// <summary>
	/// The time left runs down from the first frame the stopwatch runs until the game ends; at zero before
	/// the finish the game is over.
	/// </summary>
	void Update () {
		if (isGameOver || isLevelCleared)
			return;
		tsTimeLeft = TimeSpan.FromMilliseconds(targetTime) - stopWatch.Elapsed;
		if (tsTimeLeft < TimeSpan.Zero)
			tsTimeLeft = TimeSpan.Zero;
		dispTime.text = string.Format(strTIME, tsTimeLeft.Minutes, tsTimeLeft.Seconds);
		if (tsTimeLeft == TimeSpan.Zero)
			ObjGamePlay.Showgameover(0);
	}

	// A held tilt button rolls the body on each physics step.
	void FixedUpdate () {
		if (tilt != 0)
			ObjGamePlay.vehicle.SetTilt(tilt);
	}

	public void processButtonsDown(ObserverTouch source)
	{
		string objectName = source.TouchCollider.name;
		if (objectName == "btnGas")
			ObjGamePlay.vehicle.SetTorque(1);
		else if (objectName == "btnBrake")
			ObjGamePlay.vehicle.StepOnBrake();
		else if (objectName == "btnTiltFront")
			tilt = 1;
		else if (objectName == "btnTiltBack")
			tilt = -1;
	}

	public void processButtonsUp(ObserverTouch source)
	{
		string objectName = source.TouchCollider.name;
		if (objectName == "btnGas")
			ObjGamePlay.vehicle.SetTorque(0);
		else if (objectName == "btnBrake")
			ObjGamePlay.vehicle.ReleaseWheels();
		else
			tilt = 0;
	}
}
