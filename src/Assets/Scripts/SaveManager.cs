/*
 * Stores settings and progress in PlayerPrefs through paired Set and Get methods, each using a
 * fixed key string. Awake sets the static reference, keeps this object across scene loads,
 * optionally wipes all saved data, writes first-launch defaults, and resets today's best score if
 * the stored date is not today. The order matters: clearing runs before initialization so the
 * defaults are written again, and the date check runs last so the first-launch placeholder date is
 * replaced at once.
 */
using UnityEngine;

public class SaveManager : MonoBehaviour {

	public bool isClearDataOnStart;
	public static SaveManager SaveManagerRef;


	int TotalTraveller;


	/// <summary>
	/// Starts at -1 so that the increment on first launch stores 0.
	/// </summary>
	int TotalGamesPlayed = -1;


	void Awake(){
		SaveManagerRef = this;
		DontDestroyOnLoad (this.transform.gameObject);
		if (isClearDataOnStart == true) {
			ClearData ();
		}
		InitializeVariables ();

		isItNewDay ();
	}

	void Start () {
	
	}


	public static void ClearData(){
		PlayerPrefs.DeleteAll ();
	}

	public void InitializeVariables(){
		// PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install or wiped data takes
		// the defaults branch, which then sets the marker to 1.
		if (PlayerPrefs.GetInt ("isGameLaunchedFirstTime") == 0) {
			IncrementTotalGamesPlayed ();
			SetTotalCoins (25);
			SetSoundStatus (1);
			SetRateUS (0);
			SetCurrentDate("0");
			SetUsingCar (0);
			SetMaxCarsUnlockIndex (2);

			SetDesertLockStatus (0);

			SetCar3 (0);
			SetCar4 (0);
			SetCar5 (0);
			SetCar6 (0);
			SetCar7 (0);
			SetCar8 (0);
			SetCar9 (0);

			PlayerPrefs.SetInt ("isGameLaunchedFirstTime", 1);
		} else {
			// On later launches the count is only loaded; this method does not increment it.
			TotalGamesPlayed = PlayerPrefs.GetInt ("TotalGamesPlayed");
		}
	}

	public void IncrementTotalGamesPlayed(){
		TotalGamesPlayed++;
		// Each increment is written straight to PlayerPrefs under "TotalGamesPlayed".
		PlayerPrefs.SetInt ("TotalGamesPlayed", TotalGamesPlayed);
	}

	public int GetTotalGamePlayed(){
		return TotalGamesPlayed;
	}

	////UsingCar
	public void SetUsingCar(int Value_){
		PlayerPrefs.SetInt ("UsingCarID", Value_);
	}

	public int GetUsingCar(){
		return PlayerPrefs.GetInt ("UsingCarID");
	}
	//MAx Car
	public void SetMaxCarsUnlockIndex(int Value_){
		PlayerPrefs.SetInt ("CarUnlockIndex", Value_);
	}

	public int GetMaxCarsUnlockIndex(){
		return PlayerPrefs.GetInt ("CarUnlockIndex");
	}


	////TotalCoins
	public void SetTotalCoins(int Value_){
		PlayerPrefs.SetInt ("TotalCoins", Value_);
	}

	public int GetTotalCoins(){
		return PlayerPrefs.GetInt ("TotalCoins");
	}
//BestScore
	public void SetBestScore(int Value_){
		PlayerPrefs.SetInt ("BestScore", Value_);
	}

	public int GetBestScore(){
		return PlayerPrefs.GetInt ("BestScore");
	}

	////TodayBestScore
	public void SetTodayBestScore(int Value_){
		PlayerPrefs.SetInt ("TodayBestScore", Value_);
	}

	public int GetTodayBestScore(){
		return PlayerPrefs.GetInt ("TodayBestScore");
	}
//SoundStatus
	public void SetSoundStatus(int Value_){
		PlayerPrefs.SetInt ("SoundStatus", Value_);
	}

	public int GetSoundStatus(){
		return PlayerPrefs.GetInt ("SoundStatus");
	}
	public void SetRateUS(int Value_){
		PlayerPrefs.SetInt ("rateus", Value_);
	}

	public int GetRateUS(){
		return PlayerPrefs.GetInt ("rateus");
	}
	public void SetDesertLockStatus(int Value_){
		PlayerPrefs.SetInt ("DesertEnvLock", Value_);
	}

	public int GetDesertLockStatus(){
		return PlayerPrefs.GetInt ("DesertEnvLock");
	}

	public void SetCurrentDate(string Value_){
		PlayerPrefs.SetString ("CurrentDate", Value_);
	}

	public string GetCurrentDate(){
		return PlayerPrefs.GetString ("CurrentDate");
	}

	public void isItNewDay(){
		// Dates are compared as short date strings; any mismatch, including the "0" placeholder,
		// sets TodayBestScore to 0 and stores today's string.
		System.DateTime Date = System.DateTime.Today.Date;
		string TodayDate = Date.ToShortDateString ();
		if (GetCurrentDate ().Equals (TodayDate)) {
			Debug.Log ("Equal");
		} else {
			SetTodayBestScore (0);
			SetCurrentDate (TodayDate);
		}
	}

	/// <summary>
	/// Each car slot has its own key; the first launch sets slots 3 to 9 to 0.
	/// </summary>
	public void SetCar3(int Value_){
		PlayerPrefs.SetInt ("CarID3", Value_);
	}

	public int GetStatisCar3(){
		return PlayerPrefs.GetInt ("CarID3");
	}

	public void SetCar4(int Value_){
		PlayerPrefs.SetInt ("CarID4", Value_);
	}

	public int GetStatisCar4(){
		return PlayerPrefs.GetInt ("CarID4");
	}

	public void SetCar5(int Value_){
		PlayerPrefs.SetInt ("CarID5", Value_);
	}

	public int GetStatisCar5(){
		return PlayerPrefs.GetInt ("CarID5");
	}

	public void SetCar6(int Value_){
		PlayerPrefs.SetInt ("CarID6", Value_);
	}

	public int GetStatisCar6(){
		return PlayerPrefs.GetInt ("CarID6");
	}

	public void SetCar7(int Value_){
		PlayerPrefs.SetInt ("CarID7", Value_);
	}

	public int GetStatisCar7(){
		return PlayerPrefs.GetInt ("CarID7");
	}

	public void SetCar8(int Value_){
		PlayerPrefs.SetInt ("CarID8", Value_);
	}

	public int GetStatisCar8(){
		return PlayerPrefs.GetInt ("CarID8");
	}

	public void SetCar9(int Value_){
		PlayerPrefs.SetInt ("CarID9", Value_);
	}

	public int GetStatisCar9(){
		return PlayerPrefs.GetInt ("CarID9");
	}

}
