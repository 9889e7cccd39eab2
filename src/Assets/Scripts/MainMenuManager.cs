/*
 * Main menu screen. On Start it plays splash music, shows the sprite of the saved car, spawns a
 * traffic object as a backdrop, and fills in the best score, today's best score and total coins
 * from SaveManager. Button handlers switch between the menu, settings and car selection panels,
 * hand off to environment selection to play, toggle sound and open external pages.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour {

	public GameObject TafficPrefab;
	GameObject TrafficOBj;

	public Text BestScoreText;

	public Text TodayScoreText;


	public static MainMenuManager MainMenuRef;


	public GameObject MainMenuOBJ;

	public GameObject SettingOBj;

	public GameObject CarsOBj;


	public Sprite[] CarTextures;


	public Image SelectedCarTexture;

	void Awake(){
		MainMenuRef = this;
	}
	void Start () {
		SoundManager.SoundManagerRef.PlaySplashMusic ();

		SetUsingCarTexture ();

		ShowMainMenuBackgroundItems ();
	}
	
	void Update () {
	
	}


	public void PlayButtonClicked(){
		MainMenuOBJ.SetActive (false);
		EnvSelectionManager.EnvRef.ShowEnvSelectionScreen ();
	}

	/// <summary>
	/// Setting the field to null lets ShowMainMenuBackgroundItems skip destroying an object that is
	/// already gone.
	/// </summary>
	public void DestoryMenuTrafficObj(){
		if (TrafficOBj != null) {
			Destroy (TrafficOBj);
			TrafficOBj = null;
		}
	}


	public void ShowMainMenuBackgroundItems(){
		if(TrafficOBj != null){
			Destroy(TrafficOBj);
		}

		TrafficOBj = Instantiate(TafficPrefab,Vector3.zero, Quaternion.identity);
		RefreshMainMenuStats ();
	}

	public void RefreshMainMenuStats(){
		BestScoreText.text = string.Empty+SaveManager.SaveManagerRef.GetBestScore ();
		TodayScoreText.text = string.Empty + SaveManager.SaveManagerRef.GetTodayBestScore ();
		HudCommon.HudCommonRef.RefershTotalCoins ();
	}


	public void SettingButtonClicked(){
		SettingOBj.SetActive (true);
		MainMenuOBJ.SetActive (false);
	}

	public void SoundButtonClicked(){
		SoundManager.SoundManagerRef.SwitchSoundStatus ();
	}

	public void RateUsButtonClicked(){
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.obmevel.looptaxi");
		// The rateus value is set to 1 before the coroutine starts, so the 500-coin reward, paid
		// after 2 seconds, is granted only on the first click.
		if (SaveManager.SaveManagerRef.GetRateUS () == 0) {
			SaveManager.SaveManagerRef.SetRateUS (1);
			StartCoroutine (Delay(2));
		}
	}

	public void FreeSFXButtonClicked(){
		Application.OpenURL ("http://www.freesfx.co.uk/");
	}

	public void SettingBackClicked(){
		MainMenuOBJ.SetActive (true);
		SettingOBj.SetActive (false);
	}

	public void CarsButtonClicked(){
		CarsOBj.SetActive (true);
		// The card status is updated each time the car panel opens.
		CarsOBj.GetComponent<CarSelectionManager> ().UpdateCardStatus ();
		MainMenuOBJ.SetActive (false);
	}

	public void CarsBackClicked(){
		MainMenuOBJ.SetActive (true);
		// The sprite is read again on return because the saved car may have changed while the car
		// panel was open.
		SetUsingCarTexture ();
		CarsOBj.SetActive (false);
	}


	public void SetUsingCarTexture(){
		// Uses the saved car index, the same index GameManager uses into TaxiDriverCars, so
		// CarTextures follows the same order.
		SelectedCarTexture.sprite = CarTextures [SaveManager.SaveManagerRef.GetUsingCar ()];
	}

	IEnumerator Delay(float WaitTime_){
		yield return new WaitForSeconds (WaitTime_);
		HudCommon.HudCommonRef.SaveShowTotalCoins (500);
	}


}
