/*
 * Gameplay HUD that switches the coin and customer counters on and off. On each fare it adds the
 * amount to GameManager.TotalcoinsEarned, shows the new total, and plays a "+amount" animation
 * that a coroutine turns off after 0.5 seconds. It also flashes the towed message for 0.3 seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HudManager : MonoBehaviour {

	public Text CustomerCount;
	public GameObject GameCoinsEarnedObj;
	public GameObject CustomerCountObject;

	public Text CoinsEarnedText;

	public Text CoinsAnimationText;

	public GameObject CoinsAnimationObj;

	public GameObject TowedMessageObj;

	public static HudManager HudRef;

	public GameObject CrashScreenRedEffect;

	Animator Message_anim;
	Animator TowedAnim;


	void Awake(){
		HudRef = this;
	}
	void Start () {
		Message_anim = CoinsAnimationObj.GetComponent<Animator> ();
		TowedAnim = TowedMessageObj.GetComponent<Animator>();
		CrashScreenRedEffect.SetActive (false);
	}
	
	void Update () {
	
	}


	/// <summary>
	/// Showing the elements also sets both counter texts to "0", so each session starts from zero.
	/// </summary>
	public void GameplayHudElements(bool Show_){
		if (Show_) {
			GameCoinsEarnedObj.SetActive (true);
			CustomerCountObject.SetActive (true);
			CoinsAnimationObj.SetActive (true);
			CustomerCount.text = "0";
			CoinsEarnedText.text = "0";
		}
		else{
			GameCoinsEarnedObj.SetActive (false);
			CustomerCountObject.SetActive (false);
			CoinsAnimationObj.SetActive (false);
		}
	}


	public void CustomerMoneyReceived(int Amount_){

		CoinsAnimationText.text = "+" + Amount_;
		Message_anim.SetBool ("ShowAnim", true);
		// The running session total is kept on GameManager, not here; fares of 30 and then 20 make
		// the text read "50".
		GameManager.GameRef.TotalcoinsEarned += Amount_;
		CoinsEarnedText.text = string.Empty + GameManager.GameRef.TotalcoinsEarned;

		StartCoroutine (Delay (0.5f));
	}

	IEnumerator Delay(float WaitTime_){
		yield return new WaitForSeconds (WaitTime_);
		Message_anim.SetBool ("ShowAnim", false);
	}


	public void ShowCarTowedMessage(){
		TowedAnim.SetBool ("iSTowed",true);
		StartCoroutine (TowedDelay (0.3f));
	}
	IEnumerator TowedDelay(float WaitTime_){
		yield return new WaitForSeconds (WaitTime_);
		TowedAnim.SetBool ("iSTowed",false);
	}

	/// <summary>
	/// Reads the count from GameManager, so the caller must update TotalCustomerTravelled first.
	/// </summary>
	public void UpdateCustomerCountHud(){
		CustomerCount.text = string.Empty + GameManager.GameRef.TotalCustomerTravelled;
	}

}
