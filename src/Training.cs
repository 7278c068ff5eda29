using UnityEngine;
using System.Collections;
using Invector;

public class Training : MonoBehaviour {

	public HealthManager hm;
	public int damage;
	public bool punching;
	public bool sword;
	public GameManager GM;
	[SerializeField]
	public TriggerEvents ThisObjecthit ;
	public bool hitobj= true;
	private int punches;
	private Vector3 orgPos;
	/// <summary>
	/// Each hit subtracts damage while hitobj is set. Health at zero or below finishes the dummy;
	/// later hits are ignored.
	/// </summary>
	public void Customhealth()
	{

		if (hitobj == true) {
			hm.health -= damage;
			if (punching == true)			
				StartCoroutine (Punch (2, .05f, this.transform.forward));
			if (hm.health <= 0) {
				hitobj = false;
				// Sword dummies spin, then disappear one second later.
				if (sword == true) {
					GetComponent<TweenRotation> ().enabled = true;
					StartCoroutine ("SwordHit", 1);			
				} 
				ThisObjecthit.Invoke ();	

			}
		}
	}


	private IEnumerator Punch(float time, float distance, Vector3 direction)
	{
		float timer = 0;

		// Overlapping punches share the position held before the first.
		if (punches++ == 0)
			orgPos = transform.position;

		direction.Normalize();

		while(timer <= time)
		{
			// The offset is (half a sine cycle + 0.3) * distance: 0.3 * distance at the start, 1.3 *
			// distance at time/2, back to 0.3 * distance, then it snaps to orgPos.
			transform.position = orgPos + (  ( Mathf.Sin(timer/time * Mathf.PI) + 0.3f ) * distance * direction);

			yield return null;

			timer += Time.deltaTime;
		}
		if (--punches == 0)
			transform.position = orgPos;
	}


	IEnumerator SwordHit(int delay)
	{
		yield return new WaitForSeconds(delay);
		gameObject.SetActive (false);

	}

	[System.Serializable]
	public class TriggerEvents : UnityEngine.Events.UnityEvent
	{
	}
}
