/*
 * Result screen. SetResultStats counts sessions, shows an ad on every second one, shows the
 * customer count as the score, saves new best and today's best scores, and adds the session's
 * coins to the saved total. Its buttons either start another session or return to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultScreenManager : MonoBehaviour {
	public static ResultScreenManager ResultScreenRef;

	public Text yourScore;
	public Text BestScore;

	public GameObject NewDailyScoreOBj;

	void Awake(){
		ResultScreenRef = this;
	}
	void Start () {
	}
	void Update () {
	}



	public void PlayButtonClicked(){
		this.gameObject.SetActive (false);
		GameManager.GameRef.StartGame ();
		NewDailyScoreOBj.SetActive (false);
	}

	public void BackButtonClicked(){
		this.gameObject.SetActive (false);
		MainMenuManager.MainMenuRef.MainMenuOBJ.SetActive (true);
		MainMenuManager.MainMenuRef.ShowMainMenuBackgroundItems ();
	}

	public void SetResultStats(){

		GameManager.GameRef.NumberOfSessionsPlayed++;
		// Sessions 2, 4, 6 and so on trigger the ad; the counter is a GameManager field and is not
		// saved to PlayerPrefs.
		if (GameManager.GameRef.NumberOfSessionsPlayed % 2 == 0) {

			
			Debug.Log ("ShowAds");
			UnityAds.UnityRef.ShowAd ();
		}
		
		yourScore.text = string.Empty + GameManager.GameRef.TotalCustomerTravelled;
		// The test uses >=, so equalling the stored best also counts and shows NewDailyScoreOBj.
		if (GameManager.GameRef.TotalCustomerTravelled >= SaveManager.SaveManagerRef.GetBestScore ()) {
			NewDailyScoreOBj.SetActive (true);
			SaveManager.SaveManagerRef.SetBestScore (GameManager.GameRef.TotalCustomerTravelled);
		}

		BestScore.text = "BEST SCORE : " + SaveManager.SaveManagerRef.GetBestScore ();

		if (GameManager.GameRef.TotalCustomerTravelled >= SaveManager.SaveManagerRef.GetTodayBestScore ()) {
			SaveManager.SaveManagerRef.SetTodayBestScore (GameManager.GameRef.TotalCustomerTravelled);
		}
	
		// Only a positive session total is added to the saved coins.
		if (GameManager.GameRef.TotalcoinsEarned > 0) {
			HudCommon.HudCommonRef.SaveShowTotalCoins (GameManager.GameRef.TotalcoinsEarned);
		}
	}
}
