/*
 * Runs the front-end menu scene. A camera rig is tweened between the main menu, a truck carousel
 * and a paged level grid, and each screen's UI root is switched on only when its tween finishes.
 * Button touches arrive through processButtonsDown/Up for the main screens and PopupButtonsDown/Up
 * for dialogs. The static gamestatus tells the gopos1 tween callback which screen to reveal. Awake
 * loads progress from PlayerPrefs and the CommonFunctions game dictionary before Start lays out
 * the level pages and arrow buttons, and a locked level can be unlocked by watching a Unity Ads
 * video.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;

public class main : MonoBehaviour {
	/// <summary>
	/// allColliders get the main-screen handlers and PopupColliders the dialog handlers; opening a
	/// popup disables allColliders until a popup button turns them back on.
	/// </summary>
	public ObserverCollider[] allColliders, PopupColliders;
	public GameObject[] goTrucksSel;
	Camera camGUI;
	/// <summary>
	/// Local x positions of the rig for each truck in the carousel, indexed by posindex; five
	/// entries, so posindex runs 0 to 4.
	/// </summary>
	float[] campos = { 21.7f, 23.7f, 25.7f, 27.7f, 29.7f };
	/// <summary>
	/// These are static, so their values stay set after Application.LoadLevel replaces this scene.
	/// </summary>
	public static int selectedCar = 0;
	public static int selectedLevel = 0;
	public Transform trBtnTNext, trBtnTPrev, trBtnTBack, trBtnLBack, trBtnLNext, trBtnLPrev, trBtTGo, trcargobtn, trUnlockCar;
	public GameObject popupLoading, popupExit, popupunlocklevel, popupNoAds;
	bool isLoading = false, isSuccess = false, blnSound;
	public AudioSource auButton;
	int intUnlockValue;
	public static string selectedEnv;
	/// <summary>
	/// Star costs shown for locked trucks; ShowUnlockUI reads entry num - 1, so truck 1 shows 40
	/// and truck 4 shows 200.
	/// </summary>
	public static int[] truckunlockstar = { 40, 100, 160, 200 };
	public GameObject[] levels, levelPages;
	public GameObject goLevels;
	public GameObject goMenuUI, goVehicleUI, goLevelUI;
	/// <summary>
	/// currPage is the level page on screen; nextPage is the target of the latest page flip and is
	/// also checked before the next forward flip.
	/// </summary>
	public int nextPage, currPage;
	public static int carselected;
	public Transform trBtnSound;
	int gainStars;
	public Material matBluestar, matYellowstar, matBtnPress, matsoundon, matsoundoff, matBtnNormal;
	public TextMesh tmTotalScore, tmTotalStar, tmtruckunlockstars, tmTotalStartTruckSel;
	public Transform[] trLevelPaging;
	int tmscore, tmstar;
	bool isPopup;
	/// <summary>
	/// Current screen; tween callbacks such as gopos1 read it when they fire, so it must be set
	/// before the tween starts.
	/// </summary>
	public static GameStatus gamestatus;
	/// <summary>
	/// While true, level taps and page arrows are ignored; a page flip sets it and CheckAnimate
	/// clears it.
	/// </summary>
	bool isAnimate;
	private void Awake()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// Clears any pause left in Time.timeScale or gameplay.isGamePaused when the menu opens.
		Time.timeScale = 1;
		gameplay.isGamePaused = false;
		// A missing level0locked key marks a first run, so savePlayerData writes the default data
		// before getPlayerData reads it.
		if (!PlayerPrefs.HasKey ("level0locked")) {
			CommonFunctions.savePlayerData();
		}
		CommonFunctions.getPlayerData ();
		tmscore = PlayerPrefs.GetInt ("cash");
		tmTotalScore.text = "Total Score\n" + tmscore.ToString ();
		tmTotalScore.text = PlayerPrefs.GetInt ("cash").ToString();
		tmTotalStar.text = PlayerPrefs.GetInt ("totalstars").ToString();
		// Sound defaults to on (1) when it has never been set; the volume and the icon material
		// follow the stored value.
		if (!PlayerPrefs.HasKey ("GameSound")) {
			PlayerPrefs.SetInt ("GameSound", 1);
		}
		blnSound = PlayerPrefs.GetInt ("GameSound") == 1 ? true : false;
		if (blnSound) {
			AudioListener.volume = 1;
			trBtnSound.FindChild ("img").GetComponent<Renderer> ().material = matsoundon;
		}
		else{
			AudioListener.volume = 0;
			trBtnSound.FindChild ("img").GetComponent<Renderer> ().material = matsoundoff;
		}
		isPopup = false;
	}
	private void OnApplicationQuit()
	{
	}
	// Use this for initialization
	void Start () {
		// Only one touch is handled, so at most one button gets press and release events at a
		// time.
		Input.multiTouchEnabled = false;
		foreach (ObserverCollider oc in allColliders)
		{
			oc.TouchUp += processButtonsUp;
			oc.TouchDown += processButtonsDown;
		}
		foreach (ObserverCollider oc in PopupColliders)
		{
			oc.TouchUp += PopupButtonsUp;
			oc.TouchDown += PopupButtonsDown;
		}
		// The page is saved, so the level grid reopens on the page that was last viewed.
		if (!PlayerPrefs.HasKey ("currPage")) {
			PlayerPrefs.SetInt ("currPage", 0);
		}
		currPage = PlayerPrefs.GetInt ("currPage");
		// Pages are 10 units apart, so page 2 puts the container at x = -20; CheckAnimate runs
		// when the move completes.
		iTween.MoveTo (goLevels, iTween.Hash ("x", -(currPage * 10), "time", 0.3f, "easetype", iTween.EaseType.linear, "ignoretimescale", true, "oncomplete", "CheckAnimate", "oncompletetarget", gameObject));
		SetLevels ();
		setNextPrevBtns (currPage, GameStatus.levelselection);
		// The last element of trLevelPaging is the page marker, moved to the x of the dot for
		// currPage, so the array needs one dot per page plus the marker.
		trLevelPaging [trLevelPaging.Length - 1].localPosition = new Vector3 (trLevelPaging [currPage].localPosition.x, -2.25f, -0.25f);
		// When controls.showLevelSelection is set, the scene opens straight on the level grid; the
		// flag is cleared so it acts only once, and showLevel reveals the grid after the rig
		// reaches (40, 6, -1.99).
		if(controls.showLevelSelection)
		{
			gamestatus = GameStatus.levelselection;
			controls.showLevelSelection = false;
			goVehicleUI.SetActive (false);
			goMenuUI.SetActive (false);
			iTween.MoveTo (gameObject, iTween.Hash ("x", 40, "y", 6.0f, "z", -1.99, "time", 0.5f, "easetype", iTween.EaseType.linear, "islocal", true, "ignoretimescale", true, "oncomplete", "showLevel", "oncompletetarget", gameObject));
			SA_Singleton<AndroidGoogleAnalytics>.Instance.SendView ("LevelSelection");
		}
		else {
			gamestatus = GameStatus.menu;
			SA_Singleton<AndroidGoogleAnalytics>.Instance.SendView ("MainMenu");
		}
		// askedlogin 0 means no connection has been tried, so one is started; after that the app
		// reconnects only if the last result was a success.
		if (PlayerPrefs.GetInt("askedlogin") == 0) {
			SA_Singleton<GooglePlayConnection>.Instance.Connect ();
		}
		else if(PlayerPrefs.GetInt("askedlogin") == 1) {
			if (PlayerPrefs.GetInt("playerloggedin") == 1) {
				SA_Singleton<GooglePlayConnection>.Instance.Connect ();
			} 
		}

		CommonFunctions.initAds ();
        
        
        SA_Singleton<AndroidGoogleAnalytics>.Instance.StartTracking();
        SA_Singleton<AndroidGoogleAnalytics>.Instance.SetTrackerID("UA-XXXXXXXX-X");

        CommonFunctions.requestAdmobInterstital();

        CommonFunctions.ShowBannerAd();
        // The handler is attached to a static event, so OnDestroy detaches it.
        GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;

	}

    /// <summary>
    /// Every result sets askedlogin to 1, which ends automatic connection on later starts unless
    /// playerloggedin records a success.
    /// </summary>
    void ActionConnectionResultReceived(GooglePlayConnectionResult result) {
    
        if (result.IsSuccess) {
            Debug.Log("Connected!");
            PlayerPrefs.SetInt("askedlogin", 1);
            PlayerPrefs.SetInt("playerloggedin", 1);
        } else {
            
            PlayerPrefs.SetInt("askedlogin", 1);
            PlayerPrefs.SetInt("playerloggedin", 0);
            
        }
        
        
    }

    void OnDestroy() {
        GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
    }
   
	// Update is called once per frame
	void Update () {
		// While a popup is open, Escape is ignored; this also stops a held Escape from reopening
		// the exit popup every frame.
		if(isPopup)
			return;
		if(Input.GetKey(KeyCode.Escape))
		{
			// The exit popup is offered only from the main menu.
			if(gamestatus == GameStatus.menu)
			{
				isPopup = true;
				CommonFunctions.EnableColliders(false, allColliders);
				CommonFunctions.Show_PopUp(popupExit);
			}
		}
	}
	/// <summary>
	/// Every button press gets the pressed material and the click sound.
	/// </summary>
	public void processButtonsDown(ObserverTouch source)
	{
		GameObject go = source.TouchCollider.gameObject;
		go.GetComponent<Renderer> ().material = matBtnPress;
		CommonFunctions.PlaySound(auButton);
	}
	/// <summary>
	/// A release restores the normal material and is then handled by collider name: one chain for
	/// menu buttons, a separate btnSound check, then a chain for the truck and level screens.
	/// </summary>
	public void processButtonsUp(ObserverTouch source)
	{
		
		string objectName = source.TouchCollider.name;
		GameObject go = source.TouchCollider.gameObject;
		go.GetComponent<Renderer> ().material = matBtnNormal;
		if(objectName == "btnPlay"){
            SA_Singleton<AndroidGoogleAnalytics>.Instance.SendView("CarSelection");
			gamestatus = GameStatus.carselection;
			goMenuUI.SetActive (false);
			// The carousel restarts at the first truck; when this move ends, gopos1 sees
			// carselection and swings the rig before showing the vehicle UI.
			posindex = 0;
			SetLockedTrucks (0);
			setNextPrevBtns (posindex, GameStatus.carselection);
			tmTotalStartTruckSel.text = PlayerPrefs.GetInt("totalstars").ToString();
			iTween.MoveTo(gameObject, iTween.Hash("x", campos[0], "y", 2.9f, "z", -3f, "time", 1.0f,
			                               	"easetype", iTween.EaseType.linear, "islocal", true, "ignoretimescale", true, "oncomplete", "gopos1", "oncompletetarget", gameObject));
		}
		else if(objectName == "btnLeaderBoard")
		{
			// When not connected, tapping only starts a connection; the leaderboard opens on a
			// later tap.
			if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
				SA_Singleton<GooglePlayManager>.Instance.ShowLeaderBoardsUI();
			} else {
				SA_Singleton<GooglePlayConnection>.Instance.Connect();
			}
		}
		else if(objectName == "btnMoreGames")
		{
			// With no video ready, the no-ads popup opens and colliders stay off until
			// btnnoadsback.
			if (Advertisement.IsReady ()) {
				CommonFunctions.showUnityAd ();
			} else {
				isPopup = true;
				CommonFunctions.EnableColliders(false, allColliders);
				CommonFunctions.Show_PopUp(popupNoAds);
			}
        }
		else if(objectName == "btnRate")
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.renvenex.monstertruckstunthero");
		}

		// Flips blnSound, sets AudioListener.volume for all audio, swaps the icon and saves the
		// choice.
		if (objectName == "btnSound") {
			if (blnSound) {
				trBtnSound.FindChild ("img").GetComponent<Renderer> ().material = matsoundoff;
				blnSound = false;
				AudioListener.volume = 0.0f;
				PlayerPrefs.SetInt ("GameSound", 0);
			} else {
				AudioListener.volume = 1;
				blnSound = true;
				trBtnSound.FindChild ("img").GetComponent<Renderer> ().material = matsoundon;
				PlayerPrefs.SetInt ("GameSound", 1);
			}
		}

		if(objectName == "btnbacktomenu")
		{
			gamestatus = GameStatus.menu;
			// Stops the unlock coroutine and parks the unlock panel at y = -5 so it cannot slide
			// back in after leaving the screen.
			StopCoroutine ("ShowUnlockUI");
			trUnlockCar.position = new Vector3(0f, -5f, 15f);
			iTween.MoveTo(gameObject, iTween.Hash("x", 8, "y", 2.9, "z", -3.0, "time", 0.5f,"ignoretimescale", true, 
			                                      	"easetype", iTween.EaseType.linear));
			// The menu UI appears only after the one-second rotation back to y = 0 ends.
			iTween.RotateTo(gameObject,iTween.Hash("y", 0, "time", 1.0,"easetype", iTween.EaseType.linear, "islocal", true, "ignoretimescale", true, "oncompleteparams", goMenuUI, "oncomplete", "showMenu", "oncompletetarget", gameObject));
			goVehicleUI.SetActive (false);
            SA_Singleton<AndroidGoogleAnalytics>.Instance.SendView("MainMenu");
		}
		else if(objectName == "btnnextvehicle")
		{
			showNextVehicle();
		}
		else if(objectName == "btnprevvehicle")
		{
			showPrevVehicle();
		}
		else if(objectName == "btngotolevels")
		{
            SA_Singleton<AndroidGoogleAnalytics>.Instance.SendView("LevelSelection");
			gamestatus = GameStatus.levelselection;
			SetLevels ();
			// The truck under the carousel becomes selectedCar; gopos1 then rotates the rig to 0
			// and shows the level grid.
			selectedCar = posindex;
			iTween.MoveTo(gameObject, iTween.Hash("x", 40, "y", 6.0f, "z", -1.99, "time", 0.5f,
			                                                     "easetype", iTween.EaseType.linear, "islocal", true, "ignoretimescale", true, "oncompleteparams", goVehicleUI, "oncomplete", "gopos1", "oncompletetarget", gameObject));
        } 
		else if (source.TouchCollider.tag == "level") 
		{
			if(isAnimate)
				return;
			// Level buttons are named by their index, so a button named "3" selects level 3;
			// int.Parse throws on any other name, so every collider tagged level needs an integer
			// name.
			selectedLevel = int.Parse (objectName);
			// Locked levels open the unlock popup. Unlocked ones save the car, scale in the
			// loading popup whose completion loads gameplay, and send 1-based analytics: level
			// index 2 becomes "Level3" with value 3.
			if (CommonFunctions.getGameDictionaryData ("level" + selectedLevel + "locked") == "yes") {
				CommonFunctions.Show_PopUp(popupunlocklevel);
				CommonFunctions.EnableColliders(false, allColliders);
			} else {
				goLevelUI.SetActive (false);
				isLoading = true;
				PlayerPrefs.SetInt("selectedcar",selectedCar);
				showPopup(popupLoading, "showGamePlay");
				SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Truck Name", "Select", "Truck" + (selectedCar + 1) , ((selectedCar + 1)));
				SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Levels", "Select", "Level" + (selectedLevel + 1) ,((selectedLevel + 1)));
			}

		}
		else if (objectName == "btnbacktoTrucks")
		{
			if(isAnimate)
				return;
            SA_Singleton<AndroidGoogleAnalytics>.Instance.SendView("CarSelection");
			gamestatus = GameStatus.carselection;
			goLevelUI.SetActive (false);
			iTween.RotateTo(gameObject,iTween.Hash("y", 20, "time", 0.5f, 
			                                       "easetype", iTween.EaseType.linear, "islocal", true,"ignoretimescale", true,"oncompleteparams", goVehicleUI, "oncomplete", "gopos1", "oncompletetarget", gameObject));
			iTween.MoveTo(gameObject, iTween.Hash("x", campos[0], "y", 2.9, "z", 0.78f, "time", 0.5f, "ignoretimescale", true, "easetype", iTween.EaseType.linear, "oncompleteparams", goVehicleUI, "oncomplete", "showTrucks", "oncompletetarget", gameObject));
		}
		else if (objectName == "btnnextLevel"){
			// Both the last target page and currPage must be below the last page index; with 3
			// pages, a tap on page 1 flips to page 2, and further taps do nothing.
			if(nextPage < CommonFunctions.totalLevelPages - 1)
			{
			if(isAnimate)
				return;
				if(currPage < CommonFunctions.totalLevelPages - 1)
				{
					isAnimate = true;
					nextPage = currPage;
					nextPage++;
					showNextPage(nextPage);
				}
			}
		}
		else if (objectName == "btnprevLevel"){
			if(isAnimate)
				return;
			// Going back needs only currPage above 0 and no flip in progress.
			if(currPage > 0)
			{
				isAnimate = true;
				nextPage = currPage;
				nextPage--;
				showNextPage(nextPage);
			}
		}
      
        
	}
    
    
	private void showGamePlay()
	{
		// Called by name as the oncomplete of the loading popup scale.
		Application.LoadLevel("gameplay");
	}

	int posindex = 0;
	/// <summary>
	/// Scales the popup to full size over 0.15 s, then iTween calls the method named by argument on
	/// this object.
	/// </summary>
	void showPopup(GameObject Show, string argument)
	{
		iTween.ScaleTo(Show, iTween.Hash("x", 1, "y", 1, "time", 0.15,
		                              	"easetype", iTween.EaseType.linear, "ignoretimescale", true, "islocal", true,
		                              	"oncomplete", argument, "oncompletetarget", gameObject));
	}
	/// <summary>
	/// Movement is bounded by campos, and SetLockedTrucks refreshes the lock panel and arrows for
	/// the new index.
	/// </summary>
	void showNextVehicle()
	{
		if (posindex < campos.Length - 1) {
			posindex++;
			iTween.MoveTo(gameObject, iTween.Hash("x", campos[posindex], "time", 0.7f,
			                                                     "easetype", iTween.EaseType.linear, "islocal", true, "ignoretimescale", true));
			SetLockedTrucks (posindex);
		}
	}
	void showPrevVehicle()
	{
		if (posindex > 0) {
			posindex--;
			iTween.MoveTo(gameObject, iTween.Hash("x", campos[posindex], "time", 0.7f,
			                                                     "easetype", iTween.EaseType.linear, "islocal", true, "ignoretimescale", true));
			SetLockedTrucks (posindex);
		}
	}
	/// <summary>
	/// Tweens the level container to -(page * 10), saves the page, then refreshes the arrows and
	/// the marker; currPage read back from prefs equals pageNo.
	/// </summary>
	void showNextPage(int pageNo)
	{
		Debug.Log (pageNo);
		iTween.MoveTo(goLevels, iTween.Hash("x", -((pageNo * 10)), "time", 0.3f, "easetype", iTween.EaseType.linear, "ignoretimescale", true, "oncomplete", "CheckAnimate", "oncompletetarget", gameObject));
		PlayerPrefs.SetInt ("currPage", pageNo);
		currPage = PlayerPrefs.GetInt ("currPage");
		setNextPrevBtns (currPage, GameStatus.levelselection);
		trLevelPaging [trLevelPaging.Length - 1].localPosition = new Vector3 (trLevelPaging [currPage].localPosition.x, -2.25f, -0.25f);
	}
	/// <summary>
	/// Tween-complete callback that takes the next leg from gamestatus. menu: move to (8, 2.9, -3),
	/// then showMenu. carselection: move to campos[0] and rotate to y 20, then showTrucks.
	/// levelselection: rotate to 0, then showLevel.
	/// </summary>
	void gopos1()
	{
		switch (main.gamestatus) {
		case GameStatus.menu:
			goVehicleUI.SetActive (false);
			goVehicleUI.SetActive (false);
			iTween.MoveTo(gameObject, iTween.Hash("x", 8, "y", 2.9, "z", -3, "time", 0.5f,
			                                                     "easetype", iTween.EaseType.linear, "oncomplete", "showMenu", "oncompletetarget", gameObject));
			break;
		case GameStatus.carselection:
			goMenuUI.SetActive(false);
			goLevelUI.SetActive (false);
			iTween.MoveTo(gameObject, iTween.Hash("x", campos[0], "y", 2.9, "z", 0.78, "time", 1.0f, "ignoretimescale", true,
                                                 "easetype", iTween.EaseType.linear));
			iTween.RotateTo(gameObject, iTween.Hash("y", 20, "time", 1.2f, "easetype", iTween.EaseType.linear, "islocal", true, "ignoretimescale", true, "oncompleteparams", goVehicleUI, "oncomplete", "showTrucks", "oncompletetarget", gameObject));
			break;
		case GameStatus.levelselection:
			goVehicleUI.SetActive(false);
			goMenuUI.SetActive(false);
			iTween.RotateTo(gameObject, iTween.Hash("y", 0, "time", 0.5f, "easetype", iTween.EaseType.linear, "islocal", true, "ignoretimescale", true, "oncompleteparams", goVehicleUI, "oncomplete", "showLevel", "oncompletetarget", gameObject));
			break;
		}
	}


	/// <summary>
	/// These show methods run as tween callbacks and only activate a root that is inactive.
	/// </summary>
	public void showTrucks()
	{
		if(!goVehicleUI.activeSelf)
		{
		goVehicleUI.SetActive(true);
		}
	}
	public void showMenu()
	{
		if(!goMenuUI.activeSelf)
		{
		goMenuUI.SetActive(true);
		}
	}
	public void showLevel()
	{
		if (!goLevelUI.activeSelf) {
			goLevelUI.SetActive (true);
		}
	}
	/// <summary>
	/// Spins the given object to 180 on its local z over 0.1 s.
	/// </summary>
	void showbutton(GameObject buttonGO)
	{
		iTween.RotateTo(buttonGO, iTween.Hash("z", 180, "time", 0.1, 
		                               "easetype", iTween.EaseType.linear, "islocal", true, "ignoretimescale", true));
	}
	/// <summary>
	/// Reads "monstertruck{n}locked". "yes" hides the go button and slides in the cost panel, and
	/// "no" does the reverse and parks the panel. Any other value leaves that UI as it was, but the
	/// arrows are still refreshed.
	/// </summary>
	public void SetLockedTrucks(int carNum)
	{
		if (CommonFunctions.getGameDictionaryData ("monstertruck" + carNum.ToString () + "locked") == "yes") {
			trBtTGo.gameObject.SetActive (false);
			trUnlockCar.gameObject.SetActive (true);
			StartCoroutine ("ShowUnlockUI", carNum);
			tmtruckunlockstars.gameObject.SetActive(true);
		} else if (CommonFunctions.getGameDictionaryData ("monstertruck" + carNum.ToString () + "locked") == "no") {
			trBtTGo.gameObject.SetActive (true);
			StopCoroutine ("ShowUnlockUI");
			trUnlockCar.gameObject.SetActive (false);
			trUnlockCar.position = new Vector3(0f, -5f, 15f);
			tmtruckunlockstars.gameObject.SetActive(false);
		}

		setNextPrevBtns (carNum, GameStatus.carselection);
	}
	/// <summary>
	/// Drops the panel to y = -5, waits the 0.5 s the drop takes, sets the cost (truck 2 shows
	/// 100), then raises it to -0.75. It is started by name so StopCoroutine("ShowUnlockUI") can
	/// halt it.
	/// </summary>
	IEnumerator ShowUnlockUI(int num)
	{
		iTween.MoveTo (trUnlockCar.gameObject, iTween.Hash ("y", -5, "easetype", iTween.EaseType.linear, "time", 0.5f, "ignoretimescale", true));
		yield return new WaitForSeconds (0.5f);
		tmtruckunlockstars.text = truckunlockstar [num - 1].ToString ();
		iTween.MoveTo (trUnlockCar.gameObject, iTween.Hash ("y", -0.75, "easetype", iTween.EaseType.linear, "time", 0.5f, "ignoretimescale", true));
	}
	public void PopupButtonsDown(ObserverTouch source)
	{
		GameObject go = source.TouchCollider.gameObject;
		go.GetComponent<Renderer> ().material = matBtnPress;
		CommonFunctions.PlaySound(auButton);
	}

	/// <summary>
	/// exityes quits; exitno and noadsback close their popup, restore colliders and clear isPopup.
	/// videoyes plays a video whose result goes to HandleShowResult, or swaps to the no-ads popup;
	/// colliders stay off until one of those paths turns them on.
	/// </summary>
	public void PopupButtonsUp(ObserverTouch source)
	{
		string objectName = source.TouchCollider.name;
		GameObject go = source.TouchCollider.gameObject;
		go.GetComponent<Renderer> ().material = matBtnNormal;
		if(objectName == "btnexityes")
		{
			CommonFunctions.EnableColliders(true, allColliders);
			CommonFunctions.Hide_PopUp(popupExit);
			Application.Quit();
		}
		else if(objectName == "btnexitno")
		{
			CommonFunctions.EnableColliders(true, allColliders);
			CommonFunctions.Hide_PopUp(popupExit);
			isPopup = false;
		}
		else if (objectName == "btnnoadsback") {
			CommonFunctions.EnableColliders(true, allColliders);
			CommonFunctions.Hide_PopUp(popupNoAds);
			isPopup = false;
		}
		else if (objectName == "btnvideoyes") {
			if (Advertisement.IsReady ()) {
				CommonFunctions.Hide_PopUp(popupunlocklevel);
				ShowOptions options = new ShowOptions ();
				options.resultCallback = HandleShowResult;
				
				Advertisement.Show (null, options);

			} else {
				CommonFunctions.Hide_PopUp(popupunlocklevel);
				CommonFunctions.Show_PopUp(popupNoAds);
			}
		}
		else if (objectName == "btnvideono") {
			CommonFunctions.EnableColliders(true, allColliders);
			CommonFunctions.Hide_PopUp(popupunlocklevel);
		}
	}

	/// <summary>
	/// Accessing Renderer.material gives this renderer its own material copy, so the tint affects
	/// only this object.
	/// </summary>
	void setOrangeColor(GameObject go)
	{
		go.GetComponent<Renderer>().material.SetColor("_Color", new Color(1, 0.7f, 0.2f));
	}
	void setWhiteColor(GameObject go)
	{
		go.GetComponent<Renderer>().material.SetColor("_Color", new Color(1, 1, 1));
	}
	void doAnim(GameObject obj)
	{
		obj.SetActive(false);
	}
	public enum GameStatus
	{
		menu,
		carselection,
		levelselection
	}

	/// <summary>
	/// Picks the arrow pair and last index for the screen. At 0 prev is hidden, at the last index
	/// next is hidden, otherwise both show; with 5 trucks, index 4 hides next. The parameter
	/// shadows the static gamestatus, which is not changed here.
	/// </summary>
	void setNextPrevBtns(int pgNo, GameStatus gamestatus)
	{
		Transform next = null, prev = null;
		int totalNo = 0;
		if (gamestatus == GameStatus.levelselection) {
			next = trBtnLNext;
			prev = trBtnLPrev;
			totalNo = CommonFunctions.totalLevelPages - 1;
		} else if (gamestatus == GameStatus.carselection) {
			next = trBtnTNext;
			prev = trBtnTPrev;
			totalNo = CommonFunctions.totalMonsterTrucks - 1;
		}
		if(pgNo == 0)
		{
			prev.gameObject.SetActive(false);
			next.gameObject.SetActive(true);
		}
		else if(pgNo == totalNo)
		{
			prev.gameObject.SetActive(true);
			next.gameObject.SetActive(false);
		}
		else
		{
			prev.gameObject.SetActive(true);
			next.gameObject.SetActive(true);
		}
	}
	/// <summary>
	/// For each level, reads its star count and lock flag. Locked levels show the lock child.
	/// Unlocked ones show the unlock child and scale star0 to star{n-1} to 0.3; with 2 stars, star0
	/// and star1 grow while gos[2] holds starw2 untouched. The star entry is parsed even for locked
	/// levels, so it must be numeric.
	/// </summary>
	public void SetLevels()
	{
		for(int i = 0; i < CommonFunctions.totalLevels; i++)
		{
			gainStars = int.Parse(CommonFunctions.getGameDictionaryData("level" + i.ToString() + "star"));
			if (CommonFunctions.getGameDictionaryData ("level" + i.ToString () + "locked") == "yes") {
				levels[i].transform.FindChild("lock").gameObject.SetActive(true);
				levels[i].transform.FindChild("unlock").gameObject.SetActive(false);
			}
			else{
				levels[i].transform.FindChild("lock").gameObject.SetActive(false);
				levels[i].transform.FindChild("unlock").gameObject.SetActive(true);
				for(int j = 0; j < 3; j++){
					if(j < gainStars)
					{
						gos[j] = (levels[i].transform.FindChild("star" + j)).gameObject;
						iTween.ScaleTo(gos[j], iTween.Hash("x", 0.3f, "y", 0.3f, "easetype", iTween.EaseType.linear, "time", 0.1, "islocal", true,"ignoretimescale", true));
					}
					else{
						gos[j] = (levels[i].transform.FindChild("starw" + j)).gameObject;
					}
				}
			}
		}

	}
	/// <summary>
	/// Scratch holder for the three star objects of the level being drawn.
	/// </summary>
	GameObject[] gos = new GameObject[3];
	/// <summary>
	/// Runs when a page tween completes and waits 0.2 s more, so input stays blocked for about 0.5
	/// s per flip.
	/// </summary>
	IEnumerator CheckAnimate()
	{
		yield return new WaitForSeconds(0.2f);
		if(isAnimate)
		{
			isAnimate = false;
		}
	}

	/// <summary>
	/// Only a finished video unlocks the level and redraws the grid; a skipped or failed one leaves
	/// it locked. Colliders are re-enabled in every case.
	/// </summary>
	private void HandleShowResult (ShowResult result)
	{
		Debug.Log ("Done : " + result);
		if (result == ShowResult.Finished) {
			CommonFunctions.changeGameDictionary("level" + selectedLevel + "locked", "no");
			SetLevels();
		}
		CommonFunctions.EnableColliders(true, allColliders);
	}
}
