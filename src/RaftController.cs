/*
 * Drives a raft rigidbody from a touch stick while the player object is active. Vertical input
 * pushes the raft forward and also sets the player's Speed animation value, and horizontal input
 * turns it. While the raft is driven, a random splash clip starts whenever none is playing.
 * Touching a LevelCompleteTarget reports level completion to GameManager and hides the target.
 */
using UnityEngine;

public class RaftController : MonoBehaviour
{

	public TouchController leftStick;
	public GameObject player;
	public AudioClip[] splashAudio;
	Animator playerAnimator;
	float speed;
	Rigidbody myRigidbody;
	AudioSource myAudio;

	public int inputMultiplier = 100;

	bool onShore;



	// Use this for initialization
	void Start ()
	{
		myAudio = GetComponent<AudioSource> ();
		playerAnimator = player.GetComponent<Animator> ();
		myRigidbody = GetComponent<Rigidbody> ();
	}
	


	void Update ()
	{

		if (player.activeInHierarchy) 
		{
			
			speed = leftStick.GetAxis ("Vertical");
			playerAnimator.SetFloat ("Speed", speed);

			// Force is scaled by frame time, so full stick with inputMultiplier 100 adds 12000 ×
			// deltaTime forward, and torque uses 25 in place of 120.
			myRigidbody.AddRelativeForce (0, 0, speed * 120 * inputMultiplier * Time.deltaTime);
			myRigidbody.AddRelativeTorque (0, leftStick.GetAxis ("Horizontal") * 25 * inputMultiplier * Time.deltaTime, 0);

			if (!myAudio.isPlaying && speed != 0) 
			{
				myAudio.PlayOneShot (splashAudio [Random.Range (0, splashAudio.Length)]);
			}


		}

	}

	void OnTriggerEnter (Collider col)
	{
		
		if (col.gameObject.CompareTag ("LevelCompleteTarget")) 
		{
			GameObject.Find ("GameManager").GetComponent<GameManager> ().LevelComplete_Direct (1);
			col.gameObject.SetActive (false);
		}

	}


}
