using UnityEngine;

public class UIController : MonoBehaviour {

	public GameObject FadePanel;
	public GameObject InGameUI;
	public GameObject vehicleControls;
	public GameObject blockedAreaText;
	public GameObject levelCompletePanel;
	public GameObject levelFailPanel;
	public AudioClip buttonPress;
}
