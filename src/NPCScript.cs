using UnityEngine;

public class NPCScript : MonoBehaviour {

	public bool levelFailIfKilled = true;

	public void GetHit (int damage, bool fromPlayer)
	{
		HealthManager hm = GetComponent<HealthManager> ();
		hm.health -= damage;
		if (hm.health <= 0 && levelFailIfKilled)
			GameObject.Find ("GameManager").GetComponent<GameManager> ().LevelFail ();
	}
}
