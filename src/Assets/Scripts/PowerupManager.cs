/*
 * Spawns a random power-up at a random spot after a random wait of 5 to 13 seconds, using
 * GameManager.isPowerUpAvailToSpwan as a gate. The timer only runs while the flag is true, a spawn
 * clears the flag, and the power-up is removed after 7 seconds.
 */
using UnityEngine;
using System.Collections;

public class PowerupManager : MonoBehaviour {

	public GameObject[] PowerUps;

	public Transform[] SpawnSpots;

	private float MinSpawnTimer = 5f;
	private float MaxSpawnTimer = 13f;

	private float TimerInterval;

	private float TempTimer;

	private GameObject SpawnedOBJ;

	private int PowerupType;

	public static PowerupManager PowerUpRef;

	void Awake(){
		PowerUpRef = this;
	}

	void Start () {
		// The float form of Random.Range includes both ends, so each interval falls between 5 and
		// 13 seconds.
		TimerInterval = Random.Range (MinSpawnTimer, MaxSpawnTimer);
	}
	
	void Update () {
		if(GameManager.GameRef.isPowerUpAvailToSpwan == true){
			TempTimer+=Time.deltaTime;
			if (TempTimer >= TimerInterval) {
				ShowPowerup ();
				TempTimer = 0;
				TimerInterval = Random.Range (MinSpawnTimer, MaxSpawnTimer);
			}
		}
	}


	public void ShowPowerup(){
		// The int form of Random.Range excludes the upper bound, so both indices stay inside their
		// arrays.
		int SpawnRandomSpot = Random.Range (0, SpawnSpots.Length);
		PowerupType = Random.Range (0,PowerUps.Length);
		SpawnedOBJ = Instantiate (PowerUps [PowerupType], SpawnSpots [SpawnRandomSpot].position, SpawnSpots [SpawnRandomSpot].rotation);
		SpawnedOBJ.transform.parent = this.gameObject.transform;
		GameManager.GameRef.isPowerUpAvailToSpwan = false;
		StartCoroutine (Delay (7f));
	}


	IEnumerator Delay(float WaitTime_){
		yield return new WaitForSeconds(WaitTime_);

		// The flag is set back to true here only if the spawned object still exists; if it is
		// already destroyed, the flag is left unchanged.
		if (SpawnedOBJ != null) {
			DestroyImmediate (SpawnedOBJ);
			GameManager.GameRef.isPowerUpAvailToSpwan = true;
		}
	}


	/// <summary>
	/// Called from StartGame, so a new session begins with no power-up on screen, a zeroed timer
	/// and a fresh interval.
	/// </summary>
	public void ResetPowerUpSystem(){
		if (SpawnedOBJ != null) {
			DestroyImmediate (SpawnedOBJ);
		}
		GameManager.GameRef.isPowerUpAvailToSpwan = true;
		TempTimer = 0;
		TimerInterval = Random.Range (MinSpawnTimer, MaxSpawnTimer);
	}
}
