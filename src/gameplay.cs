/*
 * Runs one level of a side-scrolling truck game: at scene start it enables the chosen level, truck
 * and scenery theme, plays a light-board countdown and then hands control to the player. The
 * controls component and the vehicle report the outcome by calling Showgameover or
 * ShowGameCleared. ShowGameCleared scores the run from the time left, saves stars, cash and
 * unlocks, and can show a truck-unlock popup. Popup buttons lead back through Hide_PopUp, which
 * shrinks the popup, grows the loading popup and only then reloads this scene or loads the menu.
 * Static flags share pause, loading and countdown state with other scripts.
 */
using UnityEngine;
using System;
using System.Collections;

public class gameplay : MonoBehaviour {

	/// <summary>
	/// Each collider gets the press and release handlers in Start; the release handler picks the
	/// action from the collider's object name.
	/// </summary>
	public ObserverCollider[] PopupColliders;
	private  Vehicle2D _vehicle;
	private Wheel2D Objwheel ;
	private Wheel2D ObjWheel2 ;
    public GameObject[] MonsterCar;
    public GameObject[] levels;
	private controls ObjControls;
    public GameObject PopupGameover;
    public GameObject PopupLevelCleared;
    public GameObject PopupLoding;
    public GameObject PopupGameEnd;
    public GameObject PopupunlockTruck;
    const string strTIME = "{0:D2}:{1:D2}";
    public TextMesh  dispLevel;
    public TextMesh textCountDown;
    public TextMesh tmUnlockTruckMsg;
    public TextMesh tmGOCash;
    public TextMesh tmTotalStar;
	/// <summary>
	/// isCountDown stays true from the start of the countdown coroutine until startGame runs.
	/// </summary>
	public static bool isGamePaused, isLoading,isCountDown, isTruckUnlocked;
    /// <summary>
    /// Reset in Awake because static values outlive a scene reload.
    /// </summary>
    public static bool isGameStopped = false;
    public GameObject finishlPos;
    public GameObject goStartSignal;
    public GameObject goBurnTruck;
    public GameObject Forest, Port, Desert, Winter, Beach,Railway;
    public static float Leveltime;
    private float countDown;

    private Vehicle2D objvehicle;
    private Suspension2D ObjJoint;
    private Suspension2D ObjJoint2;
    public Material[] matSkyBox;
	/// <summary>
	/// The level label shows the one-based level: selectedLevel 3 gives "LEVEL: 4" and reads the
	/// dictionary key "level3time".
	/// </summary>
	void Awake(){
		isGameStopped = false;
		cnt=0;
		cntStars = 0;
        dispLevel.text = "LEVEL: " + (main.selectedLevel+1).ToString();
        levels[main.selectedLevel].SetActive(true);
        MonsterCar[main.selectedCar].SetActive(true);
        isTruckUnlocked = false;
        // int.Parse throws if the stored time is missing or not a whole number.
        targetTime = int.Parse(CommonFunctions.getGameDictionaryData("level" + main.selectedLevel + "time"));
        // Time.timeScale is set back to normal here because it is shared by every scene.
        Time.timeScale = 1f;
        leaderboardID=CommonFunctions.HighScoresId;
        CommonFunctions.requestAdmobInterstital();

        AndroidGoogleAnalytics.Instance.SendView("GamePlay");
    }
	public TimeSpan tsTotalTime;
	public double totalTime;
	// Use this for initialization
	void Start () {
		Input.multiTouchEnabled = true;

        // Started by name, so the coroutine method must keep the name "startCountDown".
        StartCoroutine("startCountDown");
        foreach (ObserverCollider popupCollider in PopupColliders) {
			popupCollider.TouchDown += new ObserverColliderTouchEventHandler(processButtonsDown);
			popupCollider.TouchUp += new ObserverColliderTouchEventHandler(processButtonsUp);
		}
        ObjControls = GameObject.Find("controlsUI").GetComponent<controls>();
        // This replaces the label reference whose text was already set in Awake.
        dispLevel = GameObject.Find("CamUI/txt_Level").GetComponent<TextMesh >();
        // Scene level objects are named one-based, so selectedLevel 0 takes the finish marker from
        // "level1/endpos".
        GameObject go = GameObject.Find("level" + (main.selectedLevel +1).ToString()+ "/endpos");
        finishlPos.transform.position = go.transform.position;
        _vehicle = GameObject.Find("player" + main.selectedCar.ToString()).GetComponent<Vehicle2D>();
		Objwheel = GameObject.Find("Forward Wheel").GetComponent<Wheel2D>();
		ObjWheel2 = GameObject.Find("Back Wheel").GetComponent<Wheel2D>();
		ObjJoint = GameObject.Find("Forward Wheel_Suspension").GetComponent<Suspension2D>();
		ObjJoint2 = GameObject.Find("Back Wheel_Suspension").GetComponent<Suspension2D>();

        // Each theme covers twelve levels and chooses a skybox by index 0, 1 or 2. A level outside
        // 0 to 71 turns on no theme and keeps the current skybox.
        if (main.selectedLevel >= 0 && main.selectedLevel <= 11)
        {
            Forest.SetActive(true);
            RenderSettings.skybox = matSkyBox[0];
        }
        else if (main.selectedLevel >= 12 && main.selectedLevel <= 23)
        {
            Port.SetActive(true);
            RenderSettings.skybox = matSkyBox[2];
        }
        else if (main.selectedLevel >= 24 && main.selectedLevel <= 35)
        {
            Desert.SetActive(true);
            RenderSettings.skybox = matSkyBox[0];
        }
        else if (main.selectedLevel >= 36 && main.selectedLevel <= 47)
        {
            Beach.SetActive(true);
            RenderSettings.skybox = matSkyBox[2];
        }
        else if (main.selectedLevel >= 48 && main.selectedLevel <= 59)
        {
            Railway.SetActive(true);
            RenderSettings.skybox = matSkyBox[0];
        }
        else if (main.selectedLevel >= 60 && main.selectedLevel <= 71)
        {
            Winter.SetActive(true);
            RenderSettings.skybox = matSkyBox[1];
        }
	}

    /// <summary>
    /// Timeline: the board drops in for 1 s, then the beep plays and the four lights come on 1 s
    /// apart. After another 0.5 s, about 4.5 s after Start, the game begins and the board moves
    /// back up.
    /// </summary>
    IEnumerator startCountDown()
    {
		
		isCountDown = true;
         iTween.MoveTo(goStartSignal.transform.FindChild("lightboard1").gameObject, iTween.Hash("y", 0, "time", 1.0f, "easetype", iTween.EaseType.easeInOutBack, "islocal", true));
        yield return new WaitForSeconds(1.0f);
        auLighBeep.Play();

        goStartSignal.transform.FindChild("lightboard1/light0").GetComponent<MeshRenderer>().enabled = true;
		yield return new WaitForSeconds(1.0f);
        goStartSignal.transform.FindChild("lightboard1/light1").GetComponent<MeshRenderer>().enabled = true;
        yield return new WaitForSeconds(1.0f);
        goStartSignal.transform.FindChild("lightboard1/light2").GetComponent<MeshRenderer>().enabled = true;
        yield return new WaitForSeconds(1.0f);
        goStartSignal.transform.FindChild("lightboard1/light3").GetComponent<MeshRenderer>().enabled = true;
        yield return new WaitForSeconds(0.5f);

        startGame();
        iTween.MoveTo(goStartSignal.transform.FindChild("lightboard1").gameObject, iTween.Hash("y", 5, "time", 0.5f, "easetype", iTween.EaseType.linear, "islocal", true));
    }
	/// <summary>
	/// Turns on the camera follow and engine sound, grows the control buttons and starts the
	/// stopwatch that the time-left score depends on.
	/// </summary>
	private void startGame()
	{
		(Camera.main.GetComponent<SmoothFollow>()).enabled=true;
       _vehicle.GetComponent<AudioSource>().Play();
        // ignoretimescale lets this tween run even while Time.timeScale is zero.
        iTween.ScaleTo(ObjControls.Allbtn, iTween.Hash("x", 1, "y", 1, "time", 0.1f, "easetype", iTween.EaseType.linear, "ignoretimescale", true, "islocal", true));
        isCountDown = false;
        ObjControls.stopWatch.Start();
    }

	void Update () {
		
		if (isGameStopped)
			return;

        if (isCountDown)
            return;
    }

	/// <summary>
	/// Looks the vehicle up again by the same "player" plus car-index name when the field is null.
	/// </summary>
	public Vehicle2D vehicle {
		get {
			if (_vehicle == null){
        		
				_vehicle = GameObject.Find ("player" + main.selectedCar.ToString ()).GetComponent<Vehicle2D> ();
			}
			return _vehicle;	
		}
	}
    
	/// <summary>
	/// Pressed feedback: swaps in the pressed material and plays the click. processButtonsUp
	/// restores the normal material.
	/// </summary>
	public void processButtonsDown(ObserverTouch source) {

			GameObject go = source.TouchCollider.gameObject;
			go.GetComponent<Renderer> ().material = matBtnPress;
			aubutton.Play ();
		
	}
	public Material matBtnNormal,matBtnPress;
	public AudioSource aubutton;
    /// <summary>
    /// Holds up to three star objects, one slot for each star starAnim can reveal.
    /// </summary>
    private GameObject[] gos = new GameObject[3]; 
    public int cntStars;
	/// <summary>
	/// Dispatches on the released collider's object name. Most branches go through Hide_PopUp, so
	/// the scene change waits until the hide and loading tweens finish.
	/// </summary>
	public void processButtonsUp(ObserverTouch source) {
		
		string goButton = source.TouchCollider.name;
		
		GameObject go = source.TouchCollider.gameObject;
		go.GetComponent<Renderer>().material =matBtnNormal;

		if (goButton == "btnLCNext") {

			// selectedLevel is static, so the increment carries into the reloaded scene, which
			// then starts the next level. On the last level, the game-end popup is shown instead.
			if (main.selectedLevel < CommonFunctions.totalLevels - 1) {

				main.selectedLevel++;
				Hide_PopUp (PopupLevelCleared, "restartGame");
			} else if (main.selectedLevel == CommonFunctions.totalLevels - 1) {

                CommonFunctions.Hide_PopUp(PopupLevelCleared);
                CommonFunctions.Show_PopUp(PopupGameEnd);


			}
		} else if (goButton == "btnLCRestart") {
			Hide_PopUp (PopupLevelCleared,"restartGame");
		} else if (goButton == "btnLChome") {
			Hide_PopUp (PopupLevelCleared,"showMenu");
			
		} 
		else if (goButton == "btnLFRestart") {
			Hide_PopUp (PopupGameover, "restartGame");

			
		} 
		else if (goButton == "btnLFhome") {
			Hide_PopUp (PopupGameover, "showMenu");
			
			
		} 
		else if (goButton == "btnGEhome") {
            Hide_PopUp(PopupGameEnd, "showMenu");

            
		} 
        else if (goButton == "btnGELevel")
        {
          
            // The flag is set before the menu loads so the menu can open its level selection.
            controls.showLevelSelection = true;
            Hide_PopUp(PopupGameEnd, "showMenu");
            
        } 
        else if (goButton == "btnGERateus")
        {

            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.trucks");
        }
        else if (goButton == "btnUnlockTruckYes")
        {

            // Confirming the truck unlock returns to the level-cleared popup.
            CommonFunctions.Hide_PopUp(PopupunlockTruck);
            CommonFunctions.Show_PopUp(PopupLevelCleared);
        }
	

		
	}

	void showMenu(){

	  Application.LoadLevel("menu");
	}

	void restartGame(){

		Application.LoadLevel("gameplay");
	}
	/// <summary>
	/// Scales the loading popup in, then calls the method named in method, either showMenu or
	/// restartGame, on this object.
	/// </summary>
	private void showLoading(string method){
		
		isLoading = true;
		iTween.ScaleTo(PopupLoding, iTween.Hash("x", 1, "y", 1, "time", 0.25f, "easetype", iTween.EaseType.linear, "ignoretimescale", true, "islocal", true,"oncomplete",method,"oncompletetarget",gameObject));
	}
    /// <summary>
    /// argument is passed through to showLoading as the name of the scene method to run at the end.
    /// </summary>
    public void Hide_PopUp(GameObject Hide, string argument)
    {
        iTween.ScaleTo(Hide, iTween.Hash("x", 0, "y", 0, "time", 0.15f, "easetype", iTween.EaseType.linear, "ignoretimescale", true, "islocal", true, "oncomplete", "showLoading","oncompleteparams",argument,"oncompletetarget",gameObject));
    }
    /// <summary>
    /// delay holds back only the failed popup's grow tween. Sounds are muted at once, and
    /// gameOverSound unmutes its own clip.
    /// </summary>
    public void Showgameover(float delay)
    {
        AllSoundOff();
        StartCoroutine("gameOverSound");
        ObjControls.isGameOver = true;
        ObjControls.stopWatch.Stop();
        _vehicle.GetComponent<AudioSource>().Stop();
        iTween.ScaleTo(ObjControls.Allbtn, iTween.Hash("x", 0, "y", 0, "time", 0.25f, "easetype", iTween.EaseType.linear, "ignoretimescale", true, "islocal", true));
        GameObject.Find("popuplevelfailed/lblTotalscore").GetComponent<TextMesh>().text = "TotalScore - " + PlayerPrefs.GetInt("cash");
        GameObject.Find("popuplevelfailed/lblTime").GetComponent<TextMesh>().text = "Time - " + ObjControls.dispTime.text;
        iTween.ScaleTo(PopupGameover, iTween.Hash("x", 1, "y", 1, "time", 0.5f, "easetype", iTween.EaseType.linear, "ignoretimescale", true, "islocal", true, "delay", delay));
    }
    /// <summary>
    /// Scoring by whole seconds left: 2 to 4 gives 100 cash and 1 star, 5 to 9 gives 200 and 2, 10
    /// or more gives 300 and 3. With 7.8 s left, (int) gives 7, so 200 cash and 2 stars. Under 2 s,
    /// cntStars stays 0 from Awake and the cash award keeps its prior value.
    /// </summary>
    public void ShowGameCleared()
    {
        AllSoundOff();
        ObjControls.isLevelCleared = true;
        ObjControls.stopWatch.Stop();
        _vehicle.GetComponent<AudioSource>().Stop();
        if ((int)ObjControls.tsTimeLeft.TotalSeconds >= 2 && (int)ObjControls.tsTimeLeft.TotalSeconds < 5)
        {
            addCashAmount = 100;
            cntStars = 1;
        }
        if ((int)ObjControls.tsTimeLeft.TotalSeconds >= 5 && (int)ObjControls.tsTimeLeft.TotalSeconds < 10)
        {
            addCashAmount = 200;
            cntStars = 2;
        }
        if ((int)ObjControls.tsTimeLeft.TotalSeconds >= 10)
        {
            addCashAmount = 300;
            cntStars = 3;
        }
        // Only an improvement on the best is added: a best of 1 and a new 3 raise "totalstars" by
        // 2. A worse run saves nothing.
        int previousStars = int.Parse(CommonFunctions.getGameDictionaryData("level" + main.selectedLevel + "star"));
        if (previousStars < cntStars)
        {
            CommonFunctions.changeGameDictionary("level" + main.selectedLevel + "star", cntStars.ToString());
            int addition = cntStars - previousStars;
            PlayerPrefs.SetInt("totalstars", PlayerPrefs.GetInt("totalstars") + addition);
        }
        tmGOCash.text = addCashAmount.ToString();
        // Cash builds up in PlayerPrefs, and the leaderboard gets that running total, not this
        // level's award.
        PlayerPrefs.SetInt("cash", PlayerPrefs.GetInt("cash") + addCashAmount);
       
        scorevalue = PlayerPrefs.GetInt("cash");
     
        if (Application.platform == RuntimePlatform.Android)
        {
            GooglePlayManager.Instance.SubmitScoreById(leaderboardID, scorevalue);
        }
     

        GameObject.Find("popuplevelcleared/lblScore").GetComponent<TextMesh>().text = "Score\n" + tmGOCash.text;
        GameObject.Find("popuplevelcleared/lblTotalscore").GetComponent<TextMesh>().text = "TotalScore\n" + PlayerPrefs.GetInt("cash");
        // Elapsed time is the target time minus the time left, in milliseconds. For example, 60000
        // minus 15000 is 45000, which strTIME formats as "00:45".
        TimeSpan _ts = TimeSpan.FromMilliseconds(ObjControls.targetTime -ObjControls.tsTimeLeft.TotalMilliseconds );
        GameObject.Find("popuplevelcleared/lblTime").GetComponent<TextMesh>().text = "Level finished time\n" + string.Format(strTIME,_ts.Minutes,_ts.Seconds);
        // Unlocks the next level unless this is the last one.
        if (main.selectedLevel < CommonFunctions.totalLevels - 1)
        {
            if (CommonFunctions.getGameDictionaryData("level" + (main.selectedLevel + 1) + "locked") == "yes")
            {
                CommonFunctions.changeGameDictionary("level" + (main.selectedLevel + 1) + "locked", "no");
            }
        }
        // A truck unlock needs its PlayerPrefs flag to be "yes", enough total stars for that
        // truck, and the current car to be the truck just before it (car 0 unlocks truck 1).
        if (PlayerPrefs.GetString("monstertruck1locked") == "yes" && PlayerPrefs.GetInt("totalstars") >= main.truckunlockstar[0] && main.selectedCar == 0)
        {
           
            showUnlockTruck(1);
        }
        else if (PlayerPrefs.GetString("monstertruck2locked") == "yes" && PlayerPrefs.GetInt("totalstars") >= main.truckunlockstar[1] && main.selectedCar == 1)
        {
           
            showUnlockTruck(2);
        }
        else if (PlayerPrefs.GetString("monstertruck3locked") == "yes" && PlayerPrefs.GetInt("totalstars") >= main.truckunlockstar[2] && main.selectedCar == 2)
        {
           
            showUnlockTruck(3);
        }
        else if (PlayerPrefs.GetString("monstertruck4locked") == "yes" && PlayerPrefs.GetInt("totalstars") >= main.truckunlockstar[3] && main.selectedCar == 3)
        {
          
            showUnlockTruck(4);
        }
        else
        {
            StartCoroutine("gameWinSound");

                CommonFunctions.Show_PopUp(PopupLevelCleared);
            iTween.ScaleTo(ObjControls.Allbtn, iTween.Hash("x", 0, "y", 0, "time", 0.25f, "easetype", iTween.EaseType.linear, "ignoretimescale", true, "islocal", true));
             
                starAnim();
        }
        starAnim();
        iTween.ScaleTo(ObjControls.Allbtn, iTween.Hash("x", 0, "y", 0, "time", 0.25f, "easetype", iTween.EaseType.linear, "ignoretimescale", true, "islocal", true));
        // tmstar takes the saved star total after any update above.
        tmstar = PlayerPrefs.GetInt("totalstars");
    }
	/// <summary>
	/// Waits waitTime seconds, then shows the interstitial requested in Awake.
	/// </summary>
	IEnumerator ShowGameFinishAds(float waitTime){

        yield return new WaitForSeconds(waitTime);
		CommonFunctions.displayAdmobInterstital();

	}
    /// <summary>
    /// Unmuted first because AllSoundOff has just muted this source. The ad follows about 3 s after
    /// the start: 1 + 0.5 + 1.5.
    /// </summary>
    IEnumerator gameOverSound()
    {
        auGameOverSound.mute = false;
        yield return new WaitForSeconds(1.0f);
        auGameOverSound.Play();
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(ShowGameFinishAds(1.5f));
	}
    /// <summary>
    /// Same sequence as the game-over sound with shorter waits, so the ad comes about 2.1 s after
    /// the start.
    /// </summary>
    IEnumerator gameWinSound()
    {
        auWinSound.mute = false;
        yield return new WaitForSeconds(0.3f);
        auWinSound.Play();
        yield return new WaitForSeconds(0.3f);
        StartCoroutine(ShowGameFinishAds(1.5f));

    }

	/// <summary>
	/// cnt persists between calls, and each call reveals stars "stary0" to "stary2" in order until
	/// cnt reaches cntStars. With cntStars 2, the first call scales two stars and a later call adds
	/// nothing.
	/// </summary>
	public void starAnim(){
       
			if(cnt<cntStars){
				gos[cnt] =PopupLevelCleared.transform.FindChild("stary"+cnt).gameObject;
				
                iTween.ScaleTo(gos[cnt], iTween.Hash("x", 0.75f, "y", 0.75f, "easetype", iTween.EaseType.linear, "time", 0.1, "islocal", true, "ignoretimescale", true));
				cnt++;
			}
			if(cnt<cntStars){
			
				gos[cnt] =PopupLevelCleared.transform.FindChild("stary"+cnt).gameObject;
                iTween.ScaleTo(gos[cnt], iTween.Hash("x", 0.75f, "y", 0.75f, "easetype", iTween.EaseType.linear, "time", 0.1, "islocal", true, "ignoretimescale", true));
				
				cnt++;
			}
			if(cnt<cntStars ){
			
				gos[cnt] =PopupLevelCleared.transform.FindChild("stary"+cnt).gameObject;
                iTween.ScaleTo(gos[cnt], iTween.Hash("x", 0.75f, "y", 0.75f, "easetype", iTween.EaseType.linear, "time", 0.1, "islocal", true, "ignoretimescale", true));
				cnt++;
			}
	}

  /// <summary>
  /// Checks the game dictionary's own flag for the truck. If it is "yes", the flag is set to "no"
  /// and the popup names the truck from its "monstertruckNname" entry. Otherwise ShowGameCleared
  /// runs again.
  /// </summary>
  public void showUnlockTruck(int trucknum){
        

        if (CommonFunctions.getGameDictionaryData("monstertruck" + trucknum + "locked") == "yes")
        {
            CommonFunctions.changeGameDictionary("monstertruck" + trucknum + "locked", "no");
            tmUnlockTruckMsg.text = "congratulations!\nYou have\nunlocked a new\ntruck\n\n" + CommonFunctions.getGameDictionaryData("monstertruck" + trucknum + "name");
            CommonFunctions.Show_PopUp(PopupunlockTruck);
        }
        else
        {


            ShowGameCleared();

        }
}
    /// <summary>
    /// Count of stars already revealed, reset in Awake.
    /// </summary>
    private int cnt;
    private int targetTime;
    private int addStars = 0;
    /// <summary>
    /// The cash award for this run, shown on the cleared popup and added to "cash".
    /// </summary>
    private int addCashAmount = 0;
	
	private int scorevalue;
	private int tmstar;
	private int remainingstars;
	public AudioSource aubg,auDestroysound,auGameOverSound,auWinSound,auCollisionMetal,auCollisionWooden,auCollisionStone,auNOS,auLighBeep;
    public void AllSoundOn()
    {
        aubg.mute = false;
        auNOS.mute = false;
        auDestroysound.mute = false;
        auCollisionMetal.mute = false;
        auCollisionStone.mute = false;
        auCollisionWooden.mute = false;
        auWinSound.mute = false;
        auGameOverSound.mute = false;


    }
    /// <summary>
    /// Mutes the gameplay sources. aubutton and auLighBeep are not in either list, so button clicks
    /// and the countdown beep still play.
    /// </summary>
    public void AllSoundOff()
    {
        aubg.mute = true;
        auNOS.mute = true;
       
        auWinSound.mute = true;
        auGameOverSound.mute = true;
        auDestroysound.mute = true;
        auCollisionMetal.mute = true;
        auCollisionStone.mute = true;
        auCollisionWooden.mute = true;
    }
	/// <summary>
	/// Set in Awake from CommonFunctions and used as the leaderboard ID when submitting on Android.
	/// </summary>
	private string leaderboardID=string.Empty;
}
