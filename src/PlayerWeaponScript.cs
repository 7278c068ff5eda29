/*
 * Carries out the player's ranged attacks when PlayerScript calls it. Fire plays a sound, shows
 * the muzzle flash and raycasts forward. Enemy or NPC hits whose tag is in enemyTags receive
 * damage through GetHit. The throw methods spawn a projectile at the raycast origin, and when
 * slowmoa_active is set, they hand its transform to the slow-motion camera.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerWeaponScript : MonoBehaviour {

	public List<string> enemyTags;
	public int damage;
	public AudioClip fireSound;
	public GameObject muzzleFlash;
	public GameObject hitMark;
	public GameObject bladeMesh;
	public GameObject Atm_Obj;
	public GameObject knifMesh;
	public Transform fireRaycastOrigin;
	public bool slowmoa_active;
	public GameManager gm;

    // Use this for initialization
    void Start () {
		// Find returns null when no object is named "GameManager", and the chained GetComponent
		// then throws.
		gm = GameObject.Find ("GameManager").GetComponent<GameManager> ();
	}
	

	public void Fire()
	{
		GetComponent<AudioSource>().PlayOneShot(fireSound);
		muzzleFlash.SetActive(true);
		RaycastHit hit;
		// The ray has no length limit and returns only the first collider hit.
		if (Physics.Raycast(fireRaycastOrigin.position, fireRaycastOrigin.forward, out hit))
		{
			if (enemyTags.Contains(hit.collider.tag))
			{
				if (hit.collider.CompareTag("Enemy"))
				{
					EnemyAI_Alternate enemy = hit.collider.gameObject.GetComponent<EnemyAI_Alternate>();
					enemy.GetHit(damage,true);
				} else if(hit.collider.CompareTag("Pedestrian"))
				{

				}else if(hit.collider.CompareTag("NPC"))
				{
					NPCScript npcScript = hit.collider.gameObject.GetComponent<NPCScript>();
					npcScript.GetHit(damage,true);
				} else if(hit.collider.CompareTag("ATM"))
				{

				}
			}
			else if (!hit.collider.isTrigger)
			{

			}
		}
	}

	public void ThrowBladeAttack()
	{
		// The projectile flies at 20 units per second along the origin's forward direction.
		GameObject bladeObj = Instantiate(bladeMesh, fireRaycastOrigin.position, fireRaycastOrigin.rotation);
		bladeObj.GetComponent<Rigidbody> ().velocity = bladeObj.transform.forward * 20f;
		if (slowmoa_active) {
			// The slow-motion camera follows the thrown blade. Then gm.SlowMoActive is called and
			// "Slowmofalse" is started on gm with the argument 4.
			gm.slowmoCamera.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().target = bladeObj.transform;
			gm.SlowMoActive ();
			gm.StartCoroutine ("Slowmofalse", 4);
		}
	}
	public void ThrowKniveAttack()
	{
		GameObject knifeObj = Instantiate(knifMesh, fireRaycastOrigin.position, fireRaycastOrigin.rotation);
		knifeObj.GetComponent<Rigidbody> ().velocity = knifeObj.transform.forward * 20f;
		if (slowmoa_active) {
			gm.slowmoCamera.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().target = knifeObj.transform;
			gm.SlowMoActive ();
			gm.StartCoroutine ("Slowmofalse", 4);
		}
	}
}
