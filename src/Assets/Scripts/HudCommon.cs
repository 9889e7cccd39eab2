/*
 * Shared coin display that stays visible outside gameplay. SaveShowTotalCoins shows a pop-up of
 * the change, then after 0.2 seconds adds the amount to the saved total and refreshes
 * TotalCoinsText.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HudCommon : MonoBehaviour {
	public Text TotalCoinsText;
	public GameObject CoinAddObj;
	public Text CoinsAddText;
	public static HudCommon HudCommonRef;
	Animator CoinAdd_anim;

	void Awake(){
		HudCommonRef = this;
	}
	void Start () {
		CoinAdd_anim = CoinAddObj.GetComponent<Animator> ();
	}
	
	void Update () {
	
	}



	public void SaveShowTotalCoins(int Amount_){
		Debug.Log ("Amount deducted " + Amount_);
		CoinAddObj.SetActive (true);
		// Positive amounts get a plus sign; zero and negative amounts print as the int formats
		// them, so 500 shows "+500" and -200 shows "-200".
		if (Amount_ > 0) {
			CoinsAddText.text = "+" + Amount_;
		} else {
			CoinsAddText.text = string.Empty + Amount_;
		}
		CoinAdd_anim.SetBool ("ShowCoinAdd",true);
		StartCoroutine (Delay (0.2f, Amount_));
	}

	public void RefershTotalCoins(){
		int TotalCoins = SaveManager.SaveManagerRef.GetTotalCoins ();
		SaveManager.SaveManagerRef.SetTotalCoins (TotalCoins);
		TotalCoinsText.text = string.Empty + TotalCoins;

	}


	public void HideCommonHud(){
		this.gameObject.SetActive (false);

	}
	public void ShowCommonHud(){
		this.gameObject.SetActive (true);
	}

	/// <summary>
	/// The saved total is read after the wait, so the amount is added to whatever the total is at
	/// that moment.
	/// </summary>
	IEnumerator Delay(float WaitTime_,int Amount_){
		yield return new WaitForSeconds (WaitTime_);
		CoinAdd_anim.SetBool ("ShowCoinAdd",false);
		int TempTotalCoins = SaveManager.SaveManagerRef.GetTotalCoins ();
		TempTotalCoins += Amount_;
		SaveManager.SaveManagerRef.SetTotalCoins (TempTotalCoins);
		TotalCoinsText.text = string.Empty + TempTotalCoins;
	}
}
