/*
 * Runs one race scene. Awake wires the menu buttons and builds the track chosen in PlayerPrefs,
 * and Update checks for a win or loss each frame and redraws the HUD. StartRace, called from
 * outside, hides the start lights and releases all cars. Lap and position both come from each car
 * tracker's progressDistance along the shared circuit. addWinInfo writes results to PlayerPrefs,
 * and gameState ensures it runs only once per race.
 */
using UnityEngine;
using System.Collections;

public class SceneControl : MonoBehaviour
{
	public string gameName="Motor Destruction";
	public string levelName="World";

	public GameObject startSignal;
	public GameAPI gameApi;
	public int currentLocation=1;
	
	private GameObject[] aiCars;
	private GameObject playerCar;
	private CarInterAction playerCarAction;
	private Camera mainCamera;
	/// <summary>
	/// While true, StateGame evaluates the race every frame. It is set to false as soon as a result
	/// is shown, so the result window is added only once.
	/// </summary>
	private bool gameState=true;
	/// <summary>
	/// Set when a track has fewer than two laps. AI cars then chase the player, and the race can
	/// only be won by leaving no AI car with its state flag set.
	/// </summary>
	private bool huntMode=false;

	private GameObject playerMarker;
	private GameObject[] markerArray;

	private int currentPos=1;
	private int currentLap=1;
	private int lapCount=3;

	private UnityStandardAssets.Utility.WaypointCircuit path;
	
	private GameMenu gameMenu;
	private WinSubmit winSubmit;
	private WinInfo winInfo;

	LocationSet locationSet;
	GameObject placeDynamic;

	void Awake() {
		// Both components are created here, so any gameApi assigned in the inspector is always
		// replaced.
		gameApi=gameObject.AddComponent<GameAPI>();
		gameMenu=gameObject.AddComponent<GameMenu>();
		
		gameMenu.bExit.onClick.AddListener(() => {
			gameApi.PlaySound("Music/Click");
			ExitGame();
		});
		
		gameMenu.bPause.onClick.AddListener(() => {
			gameApi.PlaySound("Music/Click");
			PauseGame();
		});
		
		gameMenu.bRespawn.onClick.AddListener(() => {
			gameApi.PlaySound("Music/Click");
			RespawnPlayer();
		});
		
		gameMenu.bCam.onClick.AddListener(() => {
			gameApi.PlaySound("Music/Click");
			ChCam();
		});
		
		gameMenu.bMusic.onClick.AddListener(() => {
			gameApi.PlaySound("Music/Click");
			MusicGame();
		});
		
		gameMenu.bSound.onClick.AddListener(() => {
			gameApi.PlaySound("Music/Click");
			SoundGame();
		});
		
		gameMenu.bFullScreen.onClick.AddListener(() => {
			gameApi.PlaySound("Music/Click");
			FullScreen();
		});
		
		gameMenu.bMoreGames.onClick.AddListener(() => {
			gameApi.PlaySound("Music/Click");
			MoreGames();
		});

		// NextGame stores this track number before reloading the scene, and it also appears on the
		// splash as TRACK n.
		currentLocation = PlayerPrefs.GetInt("currentTrack");
		SetLocation(currentLocation);
	}

	private void Start()
	{
		AudioSource aSource = gameObject.AddComponent<AudioSource>();
			aSource.clip = Resources.Load("Music/Sea") as AudioClip ;
			aSource.loop = true;
		    aSource.Play();

		gameApi.PreloadSoundGround("Music/"+locationSet.music);
	}


	/// <summary>
	/// Destroys anything left from an earlier call, then loads the location's prefabs by name from
	/// Resources and spawns the cars, minimap markers and camera target. It must run before any
	/// Update, since StateGame and MoveGui read aiCars, playerCar and the marker arrays without
	/// null checks.
	/// </summary>
	void SetLocation(int place){

		locationSet=new LocationSet(place);
		lapCount=locationSet.laps;
		if (lapCount<2)huntMode=true;
		path=locationSet.path;

		if (placeDynamic)Destroy(placeDynamic);

		if (playerCar) Destroy(playerCar);
		if (aiCars!=null) {
			foreach (GameObject c in aiCars) {
				Destroy(c);
			}
			aiCars=null;
		}
		if (markerArray!=null) {
			foreach (GameObject c in markerArray) {
				Destroy(c);
			}
			markerArray=null;
		}
		if (playerMarker) Destroy(playerMarker);

		GameObject goMiniMap = Instantiate(Resources.Load("Gui/"+locationSet.miniMap)) as GameObject;
		goMiniMap.transform.SetParent(gameMenu.miniMap.transform, false);
		placeDynamic = Instantiate(Resources.Load("Dynamic/"+locationSet.dynamic), new Vector3(0,0,0), Quaternion.identity) as GameObject;

		CarSet[] carArray = locationSet.carSet;
		// The AI array has one slot per non-player entry, so the car set must hold exactly one
		// entry tagged Player.
		aiCars=new GameObject[carArray.Length-1];
		int i=0;
		foreach (CarSet set in carArray) {
			if (set.Tag=="Player"){
				playerCar=Instantiate(Resources.Load("Cars/"+set.CarName),set.CarPosition,Quaternion.Euler(set.CarRotation)) as GameObject;
			} else {
				aiCars[i]=Instantiate(Resources.Load("Cars/"+set.CarName),set.CarPosition,Quaternion.Euler(set.CarRotation)) as GameObject;
				i++;
			}
		}

		playerCar.tag="Player";
		// The same car prefabs serve both roles: the player's copy loses its AI controller and
		// gets user control instead.
		Destroy(playerCar.GetComponent<UnityStandardAssets.Vehicles.Car.CarAIControl>());
		playerCar.AddComponent<CarUserControl>();

		playerCarAction = playerCar.GetComponent<CarInterAction>();
		// Every car tracker gets the location's circuit, because lap and position are both
		// computed from progressDistance along it.
		playerCarAction.carTracker.circuit=path;
		// Life starts at 100, the full scale that the health bar in MoveGui assumes.
		playerCar.GetComponent<CarInterAction>().SetLife(100);

		markerArray=new GameObject[aiCars.Length];

		for (int p=0;p<aiCars.Length;p++) {
			CarInterAction aiCarAction = aiCars[p].GetComponent<CarInterAction>();
			UnityStandardAssets.Vehicles.Car.CarAIControl CarAI = aiCars[p].GetComponent<UnityStandardAssets.Vehicles.Car.CarAIControl>();
			aiCarAction.carTracker.circuit=path;
			if (huntMode) {
				CarAI.SetTarget(playerCar.transform);
			}
			aiCars[p].tag="AI";
			aiCars[p].GetComponent<CarInterAction>().SetLife(100);
			aiCarAction.carTracker.circuit=path;

			// Each AI car gets one marker at the same index as in aiCars, so MoveGui moves marker
			// p with car p.
			GameObject goMapMarker = Instantiate(Resources.Load("Gui/CarMarker")) as GameObject;
			goMapMarker.transform.SetParent(gameMenu.miniMap.transform, false);
			markerArray[p]=goMapMarker;
		}

		playerMarker = Instantiate(Resources.Load("Gui/PlayerMarker")) as GameObject;
		playerMarker.transform.SetParent(gameMenu.miniMap.transform, false);

		mainCamera = Camera.main;
		mainCamera.GetComponent<CamControl>().SetCar(playerCar.transform);
		
		gameMenu.trLight.SetActive(true);
		gameMenu.trLight.GetComponent<Animator>().Play(0);
		
		gameMenu.splashTrack.GetComponent<UnityEngine.UI.Text>().text = "TRACK "+currentLocation;
	}

	/// <summary>
	/// Converts distance covered into a 1-based lap number; the formula reduces to distance /
	/// path.Length + 1, truncated. With a circuit of 1000 and 3 laps, 0 gives lap 1, 1500 gives 2.5
	/// and so lap 2, and 3000 gives 4, which is lapCount + 1 and marks the finish.
	/// </summary>
	private int CalcCurrentLap(float distance){
		float trackLengthAll = path.Length*lapCount;
		float carRaceLength = trackLengthAll-distance;
		int lap = (int)(lapCount-carRaceLength*lapCount/trackLengthAll+1.0f);
		return lap;
	}
	
	/// <summary>
	/// Starts from last place (AI count + 1) and moves up one for each AI car the player has
	/// reached or passed, so ties go to the player. With 3 AI cars and the player ahead of two, the
	/// result is 4 - 2 = 2.
	/// </summary>
	private int CalcPlayerPos(){
		int posCount = aiCars.Length+1;
		for (int i=0;i<aiCars.Length;i++) {
			CarInterAction aiCarAction = aiCars[i].GetComponent<CarInterAction>();
			if (playerCarAction.carTracker.progressDistance >= aiCarAction.carTracker.progressDistance){
				posCount--;
			}
		}
		return posCount;
	}

	private void Update() 
	{
		StateGame();
		MoveGui();
	}
	
	private void StateGame(){
		if (!gameState) return;

		int carsCount=0;

		// Each AI car reaching lapCount + 1 is told to end its race once, guarded by endRace.
		// carsCount totals the AI cars whose state flag is still set.
		foreach (GameObject carInArray in aiCars) {
			CarInterAction aiCarAction = carInArray.GetComponent<CarInterAction>();
			int carLap=CalcCurrentLap(aiCarAction.carTracker.progressDistance);
			if (!huntMode && carLap==lapCount+1 && aiCarAction.endRace==false){
				aiCarAction.SetEndRace();
			}
			if (aiCarAction.state)carsCount++;
		}

		// With no AI car left active, the player wins in either mode and scores cash times the
		// number of AI cars.
		if (carsCount == 0){
			gameState=false;
			playerCar.GetComponent<CarInterAction>().SetEndRace();
			addWinInfo( playerCarAction.cash, playerCarAction.cash*aiCars.Length, true);
			return;
		}

		if (!huntMode) {
			currentPos=CalcPlayerPos();
			currentLap=CalcCurrentLap(playerCarAction.carTracker.progressDistance);

			// The score is cash times (AI cars no longer active + 1) plus a place bonus. With 3 AI
			// cars, 2 still active, cash 300 and first place: 300 * (3 - 2 + 1) + 2000 = 2600.
			// Fourth place or lower counts as a failure.
			if (currentLap>lapCount){
				gameState=false;
				playerCar.GetComponent<CarInterAction>().SetEndRace();
				switch (currentPos) {
				case 1:
					int firstPlaceCash=2000;
					addWinInfo( playerCarAction.cash, playerCarAction.cash*(aiCars.Length-carsCount+1)+firstPlaceCash, true);
					break;
				case 2:
					int secondPlaceCash=1000;
					addWinInfo( playerCarAction.cash, playerCarAction.cash*(aiCars.Length-carsCount+1)+secondPlaceCash, true);
					break;
				case 3:
					int thirdPlaceCash=500;
					addWinInfo( playerCarAction.cash, playerCarAction.cash*(aiCars.Length-carsCount+1)+thirdPlaceCash, true);
					break;
				default:
					addWinInfo( 0, 0, false);
					break;
				}
				return;
			}
		}else{
			// Hunt mode has no laps, so position and lap are pinned to 1 for the HUD.
			currentPos=1;
			currentLap=1;
		}

		// This runs after the finish tests, so a player whose state flag is cleared loses only if
		// the race was not already decided this frame.
		if (!playerCarAction.state){
			gameState=false;
			addWinInfo( 0, 0, false);
		}
	}
	
	private void MoveGui(){

		float speedPoint = playerCarAction.carController.CurrentSpeed;
		float speedMax = playerCarAction.carController.MaxSpeed;
		// This is speed as a fraction of max speed. Mathf.Lerp clamps it to 0..1, so the needle
		// stops at 180 degrees above max speed, and the negative angle turns it clockwise.
		float speedProcPoint = speedPoint/speedMax;

		float lifeTextLength=232f;
		float pointPosition=0f;

		int lifePoint = playerCarAction.life;
		int posPoint = aiCars.Length+1;
		int cashPoint = playerCarAction.cash;

		gameMenu.posPointer.text="Pos: "+currentPos+" / "+posPoint;

		//speedController
		float angle = Mathf.Lerp(0.0f, 180, speedProcPoint);
		gameMenu.speedPointer.transform.eulerAngles = new Vector3(0,0,-angle);
		gameMenu.speedText.text = (int)speedPoint+" km/h";
		
		//healthController
		pointPosition=lifePoint*lifeTextLength/100-lifeTextLength;
		// The bar slides left by its missing share of 232 units: life 100 gives 0, life 50 gives
		// -116 and life 0 gives -232.
		gameMenu.healthPointer.transform.localPosition = new Vector2(pointPosition,0);

		//lapController
		int curLap=currentLap;
		// After the finish, currentLap is lapCount + 1, so the display is held at the last lap.
		if (currentLap>lapCount) curLap=lapCount;
		gameMenu.lapPointer.text="Lap: "+curLap+" / "+lapCount;

		//cashController
		gameMenu.cashPointer.text="Cash: "+cashPoint;

		//miniMapController
		float mMapScale=3.5f;
		float mMapStartPos=64f;

		for (int i=0;i<aiCars.Length;i++) {
			// World x and z map to minimap x and y by dividing by 3.5 and adding 64, so a car at x
			// = 35 lands at 74.
			float aiPozitionX=aiCars[i].transform.position.x/mMapScale+mMapStartPos;
			float aiPozitionZ=aiCars[i].transform.position.z/mMapScale+mMapStartPos;
			markerArray[i].transform.localPosition = new Vector2(aiPozitionX,aiPozitionZ);
		}
		
		playerMarker.transform.localPosition = new Vector2(playerCar.transform.position.x/mMapScale+mMapStartPos,playerCar.transform.position.z/mMapScale+mMapStartPos);
	}
	
	public void StartRace(){
		print ("Start Race");
		gameMenu.trLight.SetActive(false);
		gameMenu.splashTrack.SetActive(false);
		foreach (GameObject aic in aiCars) {
			aic.GetComponent<CarInterAction>().SetStartRace();
		}
		playerCar.GetComponent<CarInterAction>().SetStartRace();
		// Plays the location music that Start preloaded.
		gameApi.PlaySoundGround("Music/"+locationSet.music);
	}

	public void StartSignal(){
		Instantiate(startSignal);
	}

	/// <summary>
	/// Toggles between frozen and normal time and switches AudioListener.pause with it. SoundGame
	/// flips the same flag.
	/// </summary>
	private void PauseGame()
	{
		if (Time.timeScale == 0) {
			Time.timeScale = 1.0f;
			AudioListener.pause=false;
		}else{
			Time.timeScale = 0.0f;
			AudioListener.pause=true;
		}
	}
	
	// Leaving the race while paused unpauses time and sound for the next scene.
	void OnDestroy(){
		if (Time.timeScale == 0) PauseGame();
	}
	
	private void RestartGame(){
		print ("Restart Game");
		Application.LoadLevel(levelName);
	}
	
	private void ExitGame(){
		Application.LoadLevel("MainMenu");
	}

	/// <summary>
	/// Stores the next track number, never above 5, so the reloaded scene's Awake builds that
	/// track.
	/// </summary>
	private void NextGame(){
		if (currentLocation<5) {
			PlayerPrefs.SetInt("currentTrack",currentLocation+1);
		}else{
			PlayerPrefs.SetInt("currentTrack",5);
		}
		Application.LoadLevel(levelName);
	}

	private void RespawnPlayer(){
		playerCar.GetComponent<CarInterAction>().Respawn();
	}
	
	private void ChCam(){
		mainCamera.GetComponent<CamControl>().ExchangePosCamera();
	}
	
	/// <summary>
	/// Shares AudioListener.pause with PauseGame, so using it while paused turns sound back on
	/// without resuming time.
	/// </summary>
	private void SoundGame(){
		if (AudioListener.pause) {
			AudioListener.pause=false;
		}else{
			AudioListener.pause=true;
		}
	}
	
	private void MusicGame(){
		if (gameApi.GetMusicState()){
			gameApi.SetMusicState(false);
		}else{
			gameApi.SetMusicState(true);
		}
	}

	private void FullScreen(){
		Screen.fullScreen = !Screen.fullScreen;
	}

	private void MoreGames(){
		gameApi.GoToHomeSite();
	}

	/// <summary>
	/// Shows the result window and records the result; state true means a win. Cash is added but
	/// capped at 10000 (9500 plus 700 gives 10000), while the score grows without a cap.
	/// </summary>
	void addWinInfo(int cash, int raceScore, bool state){
		winInfo = gameObject.AddComponent<WinInfo>();
		if (state) {
			if (PlayerPrefs.GetInt("cash")+cash<10000) {
				PlayerPrefs.SetInt("cash",PlayerPrefs.GetInt("cash")+cash);
			}else{
				PlayerPrefs.SetInt("cash",10000);
			}
			PlayerPrefs.SetInt("score",PlayerPrefs.GetInt("score")+raceScore);
			winInfo.title.text="Race complete !";
			int nextTrack=currentLocation+1;
			// Raises the unlocked track count to the next track, only upward and never past 5.
			if (nextTrack>PlayerPrefs.GetInt("track")&&nextTrack<6) {
				PlayerPrefs.SetInt("track",nextTrack);		
			}
		}else{
			// A failed race can be neither submitted nor continued; only exit and restart stay
			// usable.
			winInfo.bSubmit.interactable = false;
			winInfo.bNext.interactable = false;
			winInfo.title.text="Race failed !";
		}
		winInfo.cash.text=PlayerPrefs.GetInt("cash").ToString();
		winInfo.raceScore.text=raceScore.ToString();
		winInfo.totalScore.text=PlayerPrefs.GetInt("score").ToString();

		// These listeners go on a fresh WinInfo each call, and gameState limits that to one call
		// per race.
		winInfo.bRaceExit.onClick.AddListener(() => {
			gameApi.PlaySound("Music/Click");
			ExitGame();
		});
		
		winInfo.bNext.onClick.AddListener(() => {
			gameApi.PlaySound("Music/Click");
			NextGame();
		});
		
		winInfo.bSubmit.onClick.AddListener(() => {
			gameApi.PlaySound("Music/Click");
			SubmitScore();
		});
		
		winInfo.bRestart.onClick.AddListener(() => {
			gameApi.PlaySound("Music/Click");
			RestartGame();
		});
	}

	void addWinSubmit(){
		winSubmit = gameObject.AddComponent<WinSubmit>();
		winSubmit.submitScore.text=PlayerPrefs.GetInt("score").ToString();

		winSubmit.bSubmitOk.onClick.AddListener(() => {
			gameApi.PlaySound("Music/Click");
			SubmitScoreToSite();
		});
	}

	private void SubmitScoreToSite(){

		// The name must not be empty, a single space or the placeholder text, or nothing is sent.
		// The WinSubmit component is destroyed either way.
		if (winSubmit.submitName.text!=string.Empty && winSubmit.submitName.text!=" " && winSubmit.submitName.text!="Enter Your Name ...") {
			string url = "http://scoreboard.example/hiscores.php";
			WWWForm form = new WWWForm();
			form.AddField("sendGame", gameName);
			form.AddField("sendName", winSubmit.submitName.text);
			// The score is parsed back from the text that addWinSubmit filled from PlayerPrefs.
			form.AddField("sendScores", int.Parse(winSubmit.submitScore.text));
			form.AddField("myState", "write");
			WWW www = new WWW(url, form);
			StartCoroutine(WaitForRequest(www));
		}
		Destroy(winSubmit);
	}
	
	/// <summary>
	/// Yielding the WWW object suspends the coroutine until the request finishes, and the outcome
	/// is only logged.
	/// </summary>
	IEnumerator WaitForRequest(WWW request){
		yield return request;
		if (request.error == null){
			print ("Scores Sended!!!");
		}else{
			print ("Error connection! "+request.error);
		}
	}
	
	private void SubmitScore() {
		addWinSubmit();		
	}

	private void OnGUI()
	{
		// Keyboard shortcuts repeat the respawn, camera and fullscreen buttons, in either letter
		// case.
		Event e = Event.current;
		if (e.isKey) {
			if (e.character=='r'||e.character=='R'){
				playerCar.GetComponent<CarInterAction>().Respawn();
			}
			if (e.character=='c'||e.character=='C'){
				mainCamera.GetComponent<CamControl>().ExchangePosCamera();
			}
			if (e.character=='f'||e.character=='F'){
				Screen.fullScreen = !Screen.fullScreen;
			}
		}
	}

}
