/*
 * Slides the track along local z each frame and, once past z 100, hides it and has TrafficPool
 * respawn a track.
 */
using UnityEngine;

public class PooledTrack : MonoBehaviour {

	public int trackSpeed;
	public float moveDelta;

	// Use this for initialization
	void Start () {}

	void Update (){

		transform.Translate (0, 0, ( trackSpeed ) * Time.deltaTime);

		if ( transform.localPosition.z >= 100f){

			// At z 103, moveDelta is 3, which becomes the respawned track's starting z.
			moveDelta = transform.localPosition.z - 100;
			gameObject.SetActive (false);
			TrafficPool.SharedInstance.Shoot (moveDelta, transform.localPosition.x);
		}
	}
}
