/*
 * Switches the player from walking to riding the horse. Ride starts the fade; 2.5 s later the fade
 * toggles back. The player is then hidden and parented to the ride, and the ride takes the idle
 * horse's place. The minimap follows the free camera, and vehicle controls replace the in-game UI.
 * gm is found in Start, so Ride relies on Start having run.
 */
using UnityEngine;
using System.Collections;

public class TakeRide : MonoBehaviour {

	GameManager gm;
	public GameObject horseRide;
	public GameObject horseidl;
	public GameObject freecam;

	// Use this for initialization
	void Start () {
		gm = GameObject.Find ("GameManager").GetComponent<GameManager>();
	}

	public void Ride()
	{
		StartCoroutine("rideStart", 2.5f);
	}

	public IEnumerator rideStart(float delay)
	{
		gm.uicontroller.FadePanel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		yield return new WaitForSeconds (delay);
		gm.uicontroller.FadePanel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		gm.player.SetActive (false);
		gm.player.transform.SetParent (horseRide.transform);
		gm.minimapCam.GetComponent<MiniCameraScript> ().camera = freecam.transform;
		gm.uicontroller.InGameUI.SetActive (false);			
		gm.uicontroller.vehicleControls.SetActive (true);
		horseidl.SetActive (false);
		gm.player_Cam.SetActive (false);
		horseRide.transform.position = horseidl.transform.position;
		horseRide.SetActive (true);
		freecam.SetActive (true);
	}

}
