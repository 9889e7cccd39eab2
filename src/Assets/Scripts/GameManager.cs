/*
 * Runs each play session and is reached through the static GameRef. StartGame shows the selected
 * map and destroys the traffic, customer, power-up and player car objects left from the last
 * session before creating new ones. It then resets the session counters and flags and tells the
 * pit stop, power-up, camera, HUD and sound singletons to reset. ShowResultScreen ends a session:
 * it shows the crash effect, waits 1.5 seconds in a coroutine, then swaps the HUD for the result
 * screen, which reads TotalcoinsEarned and TotalCustomerTravelled. Public flags such as
 * isGameStart and isPowerUpAvailToSpwan are read and written by other components.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {
	
	/// <summary>
	/// Assigned in Awake, so other components can only use it once this object has awoken.
	/// </summary>
	public static GameManager GameRef;

	public bool isGameStart = false;

	[HideInInspector]
	public bool isPlayerCarCollided;

	public bool isPlayerCarTowed = false;


	[HideInInspector]
	public int
		NumberOfCars_Road1,
		NumberOfCars_Road2,
		NumberOfCars_Road3;


	public GameObject TafficPrefab;
	public GameObject CustomerPrefab;
	public GameObject PowerPrefab;
	public GameObject[] MapsReference;

	public int SelectedMap;

	public GameObject[] TaxiDriverCars;
	public Transform CarSpawnTrans;




	/// <summary>
	/// SpawnedObjects
	/// </summary>

	GameObject MainCarOBj;
	GameObject TrafficOBj;
	GameObject CustomerOBj;
	GameObject PowerOBj;

	public GameObject ResultScreenObj;
	public GameObject GameHudObj;


	public bool isStopPowerON=false;

	public int TotalcoinsEarned,TotalCustomerTravelled;

	public bool isTowingCarOnRoad=false;
	public int NumberOfSessionsPlayed=0;


	[HideInInspector]
	public bool isPowerUpAvailToSpwan = true;


	public bool isSpecialCarSpawn = false;
	void Awake () {
		GameRef = this;
	}

	void Start(){
	}

	void Update () {
	
	}

	public GameObject GetMainCar(){
		return MainCarOBj;
	}

	public void StartGame(){
		// Every map is disabled first so that only the one at SelectedMap stays active;
		// SelectedMap must be a valid index into MapsReference.
		for(int i = 0;i<MapsReference.Length;i++){
			MapsReference[i].SetActive(false);
		}
		MapsReference[SelectedMap].SetActive(true);

		HudCommon.HudCommonRef.HideCommonHud();
		isGameStart = true;

		// Objects from a previous session are destroyed at once rather than at the end of the
		// frame, so old and new instances never exist together.
		if(TrafficOBj != null){
			DestroyImmediate(TrafficOBj);
		}

		TrafficOBj = Instantiate(TafficPrefab,Vector3.zero, Quaternion.identity);

		if (CustomerOBj!= null) {
			DestroyImmediate (CustomerOBj);
		}

		CustomerOBj = Instantiate (CustomerPrefab, Vector3.zero, Quaternion.identity);

		if (PowerOBj!= null) {
			DestroyImmediate (PowerOBj);
		}

		PowerOBj = Instantiate (PowerPrefab, Vector3.zero, Quaternion.identity);


		if (MainCarOBj != null) {
			DestroyImmediate (MainCarOBj);
		}

		// The car prefab is picked by the saved car index; for example, a saved value of 2 spawns
		// TaxiDriverCars[2] at the position and rotation of CarSpawnTrans.
		MainCarOBj = Instantiate(TaxiDriverCars[SaveManager.SaveManagerRef.GetUsingCar()],CarSpawnTrans.position,CarSpawnTrans.rotation);


		NumberOfCars_Road1 = 0;
		NumberOfCars_Road2 = 0;
		NumberOfCars_Road3 = 0;

		isPlayerCarCollided = false;
		isPlayerCarTowed = false;
		isTowingCarOnRoad = false;
		PitStopsManager.PitStopRef.ResetPitStopsIndex ();
		PowerupManager.PowerUpRef.ResetPowerUpSystem ();

		// The camera is given MainCarOBj only after the new car has been created above.
		CameraController.CameraRef.SetTargetCar (MainCarOBj);
		GameHudObj.SetActive (true);

		HudManager.HudRef.GameplayHudElements (true);

		GameRef.TotalcoinsEarned = 0;
		GameRef.TotalCustomerTravelled = 0;
		CameraController.CameraRef.ResetCameraToDefault ();
		SoundManager.SoundManagerRef.StopSplashMusic ();
		SoundManager.SoundManagerRef.PlayBgMusic ();
		HudManager.HudRef.CrashScreenRedEffect.SetActive (false);

	}


	public void ShowResultScreen(){
		HudManager.HudRef.CrashScreenRedEffect.SetActive (true);
		if (isPlayerCarTowed) {
			HudManager.HudRef.ShowCarTowedMessage ();
		}
		// The 1.5 second wait keeps the crash effect and towed message on screen before the result
		// screen replaces the HUD.
		StartCoroutine (Delay (1.5f));
	}


	IEnumerator Delay(float WaitTime_){
		yield return new WaitForSeconds (WaitTime_);
		isGameStart = false;
		SoundManager.SoundManagerRef.StopBgMusic ();
		SoundManager.SoundManagerRef.PlaySplashMusic ();
		GameHudObj.SetActive (false);
		HudManager.HudRef.GameplayHudElements (false);
		ResultScreenObj.SetActive (true);
		HudCommon.HudCommonRef.ShowCommonHud ();
		ResultScreenManager.ResultScreenRef.SetResultStats ();
	}


	/// <summary>
	/// StartGame does not reset isStopPowerON, so the flag stays set after this is called.
	/// </summary>
	public void SetStopPowerup(){
		isStopPowerON = true;
	}

}
