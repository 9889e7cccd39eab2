/*
 * Steps through PitStopsList in order with an index that wraps around and that StartGame resets to
 * zero at the start of each session.
 */
using UnityEngine;

public class PitStopsManager : MonoBehaviour {
	
	public static PitStopsManager PitStopRef;

	public GameObject[] PitStopsList;

	public int PitIndex = 0;


	void Awake(){
		PitStopRef = this;
	}

	public GameObject GetNextPitStop(){
		return PitStopsList [PitIndex];
	}

	public void PitStopIncrement(){
		// With three pit stops the index goes 0, 1, 2 and then back to 0.
		PitIndex++;
		if (PitIndex >= PitStopsList.Length) {
			PitIndex = 0;
		}
	}

	public int GetCurrentPitStopIndex(){
		return PitIndex;
	}

	public void ResetPitStopsIndex(){
		PitIndex = 0;	
	}

}
