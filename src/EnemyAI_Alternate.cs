using UnityEngine;

public class EnemyAI_Alternate : MonoBehaviour {

	public bool isDead;
	public bool playerDetected;

	public void GetHit (int damage, bool fromPlayer)
	{
		HealthManager hm = GetComponent<HealthManager> ();
		hm.health -= damage;
		if (fromPlayer)
			playerDetected = true;
		if (hm.health <= 0)
			isDead = true;
	}
}
