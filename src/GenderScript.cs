/*
 * Shows the female or male character and its matching camera according to the saved "gender"
 * preference; any other stored value leaves all four objects as they were.
 */
using UnityEngine;

public class GenderScript : MonoBehaviour {
	public GameObject femobj,maleobj,femobjCAM,maleobjCAM;
	// Use this for initialization
	void Start () {
		if (PlayerPrefs.GetString ("gender") == "male") {
			femobj.SetActive(false);
			maleobj.SetActive(true);
			maleobjCAM.SetActive(true);
			femobjCAM.SetActive(false);
		}
		if (PlayerPrefs.GetString ("gender") == "female") {
			femobj.SetActive(true);
			maleobj.SetActive(false);
			maleobjCAM.SetActive(false);
			femobjCAM.SetActive(true);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
