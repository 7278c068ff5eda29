/*
 * When anim is set, waits 0.1 s and plays the state named in animator1. Six seconds later it plays
 * the state named in animator, then spawns the blood particle just above the object and the blood
 * image at its position.
 */
using UnityEngine;
using System.Collections;

public class PurseAnim : MonoBehaviour {

	public GameObject bloodParticle;
	public GameObject BloodPNG;
	public string animator1;
	public string animator;
	public bool anim;



	void Start()
	{
		StartCoroutine("AnimStart", 0.1f);
	}


	public IEnumerator AnimStart(float delay)
	{
		// With anim false the coroutine ends at once and nothing plays.
		if (anim == true) {

			yield return new WaitForSeconds (delay);
			GetComponent<Animator> ().Play (animator1);
			yield return new WaitForSeconds (6.0f);
			GetComponent<Animator> ().Play (animator);
			Instantiate (bloodParticle, new Vector3 (this.transform.position.x + 0.007f, this.transform.position.y + 1.37f, this.transform.position.z - 0.13f), Quaternion.identity);
			Instantiate (BloodPNG, this.gameObject.transform.position, Quaternion.identity);
		}

	}
}
