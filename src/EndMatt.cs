/*
 * Ends a run when the player's controller enters this trigger: it swaps the start and stop
 * buttons, halts the runner through GiveForce's static flags and shows the stop menu for four
 * seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EndMatt : MonoBehaviour {
	public GameObject ButtomStart,ButtomStop;
	public GameObject StopMenu;

	// Use this for initialization
	void Start () {
		StopMenu.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider other){
		if(other.gameObject.name.Contains("ThirdPersonController")){
			ButtomStart.SetActive(true);
			ButtomStop.SetActive(false);
			StartCoroutine(ShowMenu());
			GiveForce.OnTrack=false;
			other.GetComponent<Animator>().Play("StopRun");
			GiveForce.Amstopped=true;
			StartCoroutine(HandTriggerToStart());
		}
	}

	IEnumerator ShowMenu(){

		StopMenu.SetActive (true);
		yield return new WaitForSeconds (4F);
		StopMenu.SetActive (false);
	}

	IEnumerator HandTriggerToStart(){
		
		yield return new WaitForSeconds (1F);
		// One second after entry, the object named "start" becomes the active trigger and this
		// collider is disabled, so this end trigger fires only once per run.
		GameObject.Find ("start").GetComponent<Collider> ().enabled = true;
		gameObject.GetComponent<Collider> ().enabled = false;
	}

}
