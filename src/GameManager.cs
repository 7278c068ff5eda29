using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour {

	public UIController uicontroller;
	public GameObject player;
	public GameObject player_Cam;
	public GameObject minimapCam;
	public GameObject slowmoCamera;

	public void SlowMoActive ()
	{
		Time.timeScale = 0.25f;
		slowmoCamera.SetActive (true);
	}

	// Counts real time, since game time runs slowly until it ends.
	public IEnumerator Slowmofalse (int seconds)
	{
		yield return new WaitForSecondsRealtime (seconds);
		Time.timeScale = 1f;
		slowmoCamera.SetActive (false);
	}

	public void LevelComplete_Direct (int seconds)
	{
		StartCoroutine (ShowPanel (uicontroller.levelCompletePanel, seconds));
	}

	public void LevelFail ()
	{
		uicontroller.levelFailPanel.SetActive (true);
	}

	IEnumerator ShowPanel (GameObject panel, int seconds)
	{
		yield return new WaitForSeconds (seconds);
		panel.SetActive (true);
	}
}
