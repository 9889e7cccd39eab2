/*
 * Plays and stops sounds from the AudioSource components on its own GameObject, picking each one
 * by a fixed index into the array gathered in Awake. SoundStatus is 1 for on and 0 for off. It is
 * loaded from SaveManager in Start, flipped and saved by SwitchSoundStatus, and checked before
 * each sound or track plays. The two music stop methods do not check it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour {

	/// <summary>
	/// Filled by GetComponents in the order the components sit on the GameObject, so the index
	/// fields below depend on that order.
	/// </summary>
	AudioSource[] AudioSources;

	public static SoundManager SoundManagerRef;

	/// <summary>
	/// SplashIndex has no initializer, so it is 0 and points to the first AudioSource; the other
	/// indices start at 1.
	/// </summary>
	int
		BGIndex = 1,
		ButtonClickIndex = 2,
		HappySound = 3,
		CustomerPickup = 4,
		CustomerDrop = 5,
		PowerUpPickup = 6,
		Crash = 7,
		Towing =8,
		PoliceSiren = 9,
		AmbulanceFire = 10,
		CrashCrowd = 11,
		HornType1 = 12,
		SplashIndex;

		

	int SoundStatus = 1;

	public Image SoundUI;

	public Sprite SoundOnIcon;
	public Sprite SoundOFFIcon;

	void Awake(){
		SoundManagerRef = this;
		AudioSources = GetComponents<AudioSource> ();
	}
	void Start () {
		SetSoundStatus (SaveManager.SaveManagerRef.GetSoundStatus ());
	}

	void Update () {
	
	}

	/// <summary>
	/// Any nonzero value counts as on.
	/// </summary>
	public void SetSoundStatus(int Status_){
		if (Status_ == 0) {
			SoundStatus = 0;
			SoundUI.sprite = SoundOFFIcon;
		} else {
			SoundStatus = 1;
			SoundUI.sprite = SoundOnIcon;
		}
	}

	public void SwitchSoundStatus(){
		if (SoundStatus == 1) {
			SoundStatus = 0;
			SoundUI.sprite = SoundOFFIcon;
		} else {
			SoundStatus = 1;
			SoundUI.sprite = SoundOnIcon;
		}
		// The new state is saved at once, then splash music is started or stopped to match it.
		SaveManager.SaveManagerRef.SetSoundStatus (SoundStatus);
		if (SoundStatus == 1) {
			PlaySplashMusic ();
		} else {
			StopSplashMusic ();
		}
	}

	public int GetSoundStatus(){
		return SoundStatus;
	}



	public void ButtonClickSound(){
		if (SoundStatus == 1) {
			AudioSources [ButtonClickIndex].Play ();
		}
	}

	public void CustomerDropSound(){
		if (SoundStatus == 1) {
			AudioSources [CustomerDrop].Play ();
		}
	}

	public void CustomerPickupSound(){
		if (SoundStatus == 1) {
			AudioSources [CustomerPickup].Play ();
		}
	}

	public void CrashSound(){
		if (SoundStatus == 1) {
			AudioSources [Crash].Play ();
		}
	}

	public void TowingSound(){
		if (SoundStatus == 1) {
			AudioSources [Towing].Play ();
		}
	}


	public void PlayPowerUpPickup(){
		if (SoundStatus == 1) {
			AudioSources [PowerUpPickup].Play ();
		}
	}

	public void PlayPoliceSiren(){
		if (SoundStatus == 1) {
			AudioSources [PoliceSiren].Play ();
		}
	}

	public void PlayAmbulanceFireSound(){
		if (SoundStatus == 1) {
			AudioSources [AmbulanceFire].Play ();
		}
	}

	public void StopPoliceSiren(){
		if (SoundStatus == 1) {
			AudioSources [PoliceSiren].Stop ();
		}
	}


	public void StopAmbulanceFireSound(){
		if (SoundStatus == 1) {
			AudioSources [AmbulanceFire].Stop ();
		}
	}

	public void PlayHappySOund(){
		if (SoundStatus == 1) {
			AudioSources [HappySound].Play ();
		}
	}

	public void PlayCrashCrowdSound(){
		if (SoundStatus == 1) {
			AudioSources [CrashCrowd].Play ();
		}
	}

	public void PlayHornType1(){
		if (SoundStatus == 1) {
			AudioSources [HornType1].Play ();
		}
	}

	///////MUSIC

	public void PlayBgMusic(){
		if (SoundStatus == 1) {
			AudioSources [BGIndex].Play ();
		}
	}

	/// <summary>
	/// Not gated by SoundStatus, so background music stops even while sound is off.
	/// </summary>
	public void StopBgMusic(){
		AudioSources [BGIndex].Stop ();
	}

	public void PlaySplashMusic(){
		if (SoundStatus == 1) {
			AudioSources [SplashIndex].Play ();
		}
	}

	/// <summary>
	/// Also ungated, so the splash track always stops when StartGame calls this.
	/// </summary>
	public void StopSplashMusic(){
		AudioSources [SplashIndex].Stop ();
	}


}
