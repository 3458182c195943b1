using UnityEngine;

public class StartLine : MonoBehaviour {
	public GameObject EndMat;

	/// <summary>
	/// The player crossing the start line is on the track. Like EndMatt's HandTriggerToStart, it hands
	/// the trigger role back: the end mat's collider on, its own off.
	/// </summary>
	void OnTriggerEnter(Collider other){
		if(other.gameObject.name.Contains("ThirdPersonController")){
			GiveForce.OnTrack=true;
			EndMat.GetComponent<Collider> ().enabled = true;
			gameObject.GetComponent<Collider> ().enabled = false;
		}
	}
}
