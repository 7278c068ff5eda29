/*
 * Connects the player character's UI buttons and animation calls to vtdc (a vTopDownController),
 * player_weapon and saz. Weapon selection cycles enums and shows the matching button and mesh
 * GameObjects. Each attack starts only when animator layer 0 is in "Free Movement" or "Free
 * Crouch", blocks left-stick input, starts the animation through vtdc and schedules an End method
 * with Invoke. The End method re-enables input. Firing sets isFiring, which makes FixedUpdate turn
 * the player toward the nearest live enemy. Water collisions ramp the animator's "Swim" float,
 * which blocks melee until it is back to 0, and a dynamic-action button picks up or drops saz's
 * crate target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Invector.CharacterController;

public class PlayerScript : MonoBehaviour
{
	/// <summary>
	/// Public, but Start overwrites it with the vTopDownController on this GameObject.
	/// </summary>
	public vTopDownController vtdc;
    public PlayerWeaponScript player_weapon;
    public int meleeWeaponIndex;
    /// <summary>
    /// Supplies currentTarget for the knockout attacks, and currentTarget_Dynamic and
    /// interactionType for picking up crates.
    /// </summary>
    public SpecialAttackZoneScript saz;
    private AudioSource audioSource;

    /// <summary>
    /// SelectThrowingWeapon steps through this enum by incrementing, with blade hard-coded as the
    /// last value.
    /// </summary>
    public enum ThrowingWeapon
    {
        knife,
        blade
    };

	/// <summary>
	/// The declared order is the cycle order of SelectNextWeapon: None, NinjaSword, Axe,
	/// KnightSword, KingSword, then back to None. KingSword is hard-coded as the wrap point, so a
	/// new last value must also be handled there.
	/// </summary>
	public enum WeaponState
	{
        None,
        NinjaSword,
		Axe,
		KnightSword,
		KingSword,
	}
	public bool isGunEquipped;
	/// <summary>
	/// While true, FixedUpdate calls CheckDistance on every physics step. Firing sets it and
	/// StopFiring clears it.
	/// </summary>
	public bool isFiring;
	private Animator animator;
	/// <summary>
	/// True while a crate is carried. It blocks both melee starts and is copied into the animator
	/// bool "InDynamicAction".
	/// </summary>
	public bool inDynamicAction;
	public bool meleeHitting;
	/// <summary>
	/// Blocks the throw starts and the first melee swing while one is running. Each End method
	/// clears it.
	/// </summary>
	public bool isAttacking;
	/// <summary>
	/// CheckDistance scans this list and removes entries whose EnemyAI_Alternate reports isDead.
	/// </summary>
	public List<GameObject> enemiesInSight;
	/// <summary>
	/// The nearest live enemy found by CheckDistance. It is kept when a scan finds nothing closer,
	/// and only StopFiring clears it.
	/// </summary>
	public GameObject currentFireTarget;
	public GameObject Attack_Button;
	public GameObject SpecialAttack_Button;
	public GameObject CrouchButton;
	public GameObject FireButton;
	public GameObject switchMelee;
	public GameObject KnifeButton;
	public GameObject bladeButton;
	public GameObject GunMesh;
	public GameObject NinjaSword;
	public GameObject KnightSword;
	public GameObject KingSword;
	public GameObject Axe;
	public GameObject NinjaSwordButton;
	public GameObject KnightSwordButton;
	public GameObject KingSwordButton;
	public GameObject AxeButton;
	private UIController uicontroller;
	public AudioClip[] meleeAttackAudios;
	/// <summary>
	/// Ownership flags. SelectNextWeapon skips a melee state whose flag is false, and
	/// SelectThrowingWeapon checks knife and blade.
	/// </summary>
	public bool ninja;
	public bool Knight;
	public bool King;
	public bool axe;
	public bool blade;
	public bool knife;
	public WeaponState weaponState = WeaponState.None;
	public ThrowingWeapon throweapon;

	public GameObject swim_lineRenderer;
	public GameObject cmra;
	public GameObject ui;
	/// <summary>
	/// Running minimum for CheckDistance, reset to 100 after every scan. An enemy 100 units or more
	/// away never becomes the target.
	/// </summary>
	public float closestDistance = 100f;
	/// <summary>
	/// Copy of the animator's "Swim" float, driven by the swim coroutines. Melee starts only while
	/// it is exactly 0.
	/// </summary>
	private float swimAnimatorValue;

	#region Start

	void Start()
	{
        // GetComponent replaces any value assigned to vtdc in the Inspector.
        vtdc = GetComponent<vTopDownController>();
		audioSource = GetComponent<AudioSource>();
		animator = GetComponent<Animator>();
		// GameObject.Find returns null when no object is named "UIController", and the chained
		// GetComponent then throws.
		uicontroller = GameObject.Find("UIController").GetComponent<UIController>();
	}

	#endregion

	#region FixedUpdate

	void FixedUpdate()
	{
		// While the player's health is 0 or below and the special-attack target is still alive,
		// the target's Animator is cross-faded to "Alert" on every physics step.
		if((saz.currentTarget) && (vtdc.currentHealth <= 0) && (saz.currentTarget.GetComponent<HealthManager>().health > 0))
		{
            saz.currentTarget.GetComponent<Animator>().CrossFade("Alert",0.07f);
        }

		if(isFiring)
		{
			CheckDistance();
		}
	}

	#endregion

	#region Weapon Select

	/// <summary>
	/// Advances weaponState by one, wrapping KingSword to None, then shows only the matching button
	/// and mesh. If the flag for the new state is false, the method calls itself to move on. None
	/// has no flag check, so the recursion always stops there at the latest. Example: starting at
	/// None with ninja false and axe true, the call reaches NinjaSword, recurses, and shows the
	/// Axe.
	/// </summary>
	public void SelectNextWeapon()
	{
		if (weaponState == WeaponState.KingSword) {
			weaponState = WeaponState.None;
		} else {
			weaponState++;
		}

		if (weaponState == WeaponState.None) {
			// Only the None state shows Attack_Button. Every sword or axe state hides it.
			SpecialAttack_Button.SetActive (true);
			Attack_Button.SetActive (true);
			CrouchButton.SetActive (true);
			NinjaSwordButton.SetActive (false);
			KnightSwordButton.SetActive (false);
			KingSwordButton.SetActive (false);
			AxeButton.SetActive (false);
			NinjaSword.SetActive (false);
			KnightSword.SetActive (false);
			KingSword.SetActive (false);
			Axe.SetActive (false);
		} else if (weaponState == WeaponState.NinjaSword) {
			SpecialAttack_Button.SetActive (true);
			Attack_Button.SetActive (false);
			CrouchButton.SetActive (true);
			if (ninja) {
				NinjaSwordButton.SetActive (true);
				KnightSwordButton.SetActive (false);
				KingSwordButton.SetActive (false);
				AxeButton.SetActive (false);
				NinjaSword.SetActive (true);
				KnightSword.SetActive (false);
				KingSword.SetActive (false);
				Axe.SetActive (false);
			} else {
				// The buttons set above stay as they are; the recursive call sets the buttons
				// again for the next state.
				SelectNextWeapon ();
			}
		} else if (weaponState == WeaponState.Axe) {
			SpecialAttack_Button.SetActive (true);
			Attack_Button.SetActive (false);
			CrouchButton.SetActive (true);
			if (axe) {
				NinjaSwordButton.SetActive (false);
				KnightSwordButton.SetActive (false);
				KingSwordButton.SetActive (false);
				AxeButton.SetActive (true);
				NinjaSword.SetActive (false);
				KnightSword.SetActive (false);
				KingSword.SetActive (false);
				Axe.SetActive (true);
			} else {
				SelectNextWeapon ();
			}
		} else if (weaponState == WeaponState.KnightSword) {
			SpecialAttack_Button.SetActive (true);
			Attack_Button.SetActive (false);
			CrouchButton.SetActive (true);
			if (Knight) {
				NinjaSwordButton.SetActive (false);
				KnightSwordButton.SetActive (true);
				KingSwordButton.SetActive (false);
				AxeButton.SetActive (false);
				NinjaSword.SetActive (false);
				KnightSword.SetActive (true);
				KingSword.SetActive (false);
				Axe.SetActive (false);
			} else {
				SelectNextWeapon ();
			}
		} else if (weaponState == WeaponState.KingSword) {
			SpecialAttack_Button.SetActive (true);
			Attack_Button.SetActive (false);
			CrouchButton.SetActive (true);
			if (King) {
				NinjaSwordButton.SetActive (false);
				KnightSwordButton.SetActive (false);
				KingSwordButton.SetActive (true);
				AxeButton.SetActive (false);
				NinjaSword.SetActive (false);
				KnightSword.SetActive (false);
				KingSword.SetActive (true);
				Axe.SetActive (false);
			} else {
				SelectNextWeapon ();
			}
		}
	}

	/// <summary>
	/// Cycles knife and blade, skipping an option whose flag is false. If neither knife nor blade
	/// is true, it stops on blade and changes neither button.
	/// </summary>
	public void SelectThrowingWeapon()
	{
		if (throweapon == ThrowingWeapon.blade) {
			throweapon = ThrowingWeapon.knife;
		} else {
			throweapon++;
		}

		if (throweapon == ThrowingWeapon.knife) {
			// These three buttons are shown even on the path that recurses because knife is not
			// owned.
			SpecialAttack_Button.SetActive (true);
			Attack_Button.SetActive (true);
			CrouchButton.SetActive (true);
			if (knife) {
				KnifeButton.SetActive (true);
				bladeButton.SetActive (false);
			} else {
				// With knife unowned the recursive call steps on to blade.
				SelectThrowingWeapon ();
			}
		} else if (throweapon == ThrowingWeapon.blade) {
			SpecialAttack_Button.SetActive (true);
			Attack_Button.SetActive (true);
			CrouchButton.SetActive (true);
			if (blade) {
				bladeButton.SetActive (true);
				KnifeButton.SetActive (false);
			} else if (knife) {
				SelectThrowingWeapon ();
			}
		}
	}

	#endregion

	#region Distance/Firing/Gun Code

	/// <summary>
	/// Iterates a ToArray copy, so dead enemies can be removed from enemiesInSight during the loop
	/// without breaking enumeration. It keeps the nearest live enemy closer than closestDistance.
	/// Example: live enemies at 12 and 7 units give the 7-unit one. When no live enemy qualifies,
	/// currentFireTarget keeps its previous value.
	/// </summary>
	public void CheckDistance()
	{
		foreach (GameObject obj in enemiesInSight.ToArray())
		{			
				if (!obj.GetComponent<EnemyAI_Alternate>().isDead)
				{	
					float distance = Vector3.Distance(obj.transform.position, transform.position);
					if (distance < closestDistance)
					{
						closestDistance = distance;
						currentFireTarget = obj;
					}	
				}
				else
				{
					// IndexOf finds the first matching entry, so only that one copy is removed.
					enemiesInSight.RemoveAt(enemiesInSight.IndexOf(obj));
				}
		}

		if (currentFireTarget)
		{
			// The target point uses the player's own height, so the player turns only around the
			// vertical axis.
			transform.LookAt(new Vector3(currentFireTarget.transform.position.x, transform.position.y, currentFireTarget.transform.position.z));
		}

		// Resetting here stops one scan's result from limiting the next. Without it, a target
		// found at 7 units would block any later enemy farther than 7.
		closestDistance = 100f;
	}

	public void Firing()
	{
		isFiring = true;
        vtdc.SetFiringStart();
	}

	/// <summary>
	/// Clearing the target and the distance means the next Firing call starts aiming from a fresh
	/// scan.
	/// </summary>
	public void StopFiring()
	{
		isFiring = false;
		closestDistance = 100f;
		currentFireTarget = null;
        vtdc.SetFiringStop();
    }
	public void WeaponFire()
	{
        player_weapon.Fire();
	}

	/// <summary>
	/// Refreshes the target first, then resets slow motion so the previous throw's setting does not
	/// carry over. Slow motion is enabled only when a target exists, is more than 10 units away,
	/// and has health of 10 or less or has not detected the player. Example: a target 15 units away
	/// with health 30 and playerDetected false enables it; the same target 8 units away does not.
	/// </summary>
	public void ThrowBladesFire()
	{
		CheckDistance ();
		player_weapon.slowmoa_active = false;
		if (currentFireTarget != null)
		{
			if (Vector3.Distance (currentFireTarget.transform.position, this.transform.position) > 10f) { //to test distance between enemy.
				if (currentFireTarget.GetComponent<HealthManager> ().health <= 10 || !currentFireTarget.GetComponent<EnemyAI_Alternate> ().playerDetected) {
					player_weapon.slowmoa_active = true;
				}
			}
		}

		player_weapon.ThrowBladeAttack ();
	}

	/// <summary>
	/// Uses the same slow-motion rule as ThrowBladesFire, but throws a knife.
	/// </summary>
	public void ThrowKnivesFire()
	{
		CheckDistance ();
		player_weapon.slowmoa_active = false;
		if (currentFireTarget != null)
		{
			if (Vector3.Distance (currentFireTarget.transform.position, this.transform.position) > 10f) { //to test distance between enemy.
				if (currentFireTarget.GetComponent<HealthManager> ().health <= 10 || !currentFireTarget.GetComponent<EnemyAI_Alternate> ().playerDetected) {
					player_weapon.slowmoa_active = true;
				}
			}
		}

		player_weapon.ThrowKniveAttack ();
	}

	/// <summary>
	/// Aims through CheckDistance but always leaves slow motion off.
	/// </summary>
	public void ThrowKnivesTarget()
	{
		CheckDistance ();
		player_weapon.slowmoa_active = false;
		player_weapon.ThrowKniveAttack ();
	}

	/// <summary>
	/// Starts only when no attack is running and the animator is in a free state. Input stays
	/// locked until ThrowBladesEnd runs, which the Invoke guarantees after 2 seconds.
	/// </summary>
	public void ThrowBladesStart()
	{
	if (!isAttacking) {
	if ((animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement")) || (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch")))  	
	{
				isAttacking = true;
				vtdc.receiveLeftStickInput = false;
                vtdc.ThrowBladesAnimationStart();
				Invoke("ThrowBladesEnd",2f);
	}
	} 
	}

	public void ThrowBladesEnd()
	{	
		// Cancelling the pending Invoke means an early call is not followed by a second one when
		// the timer fires.
		CancelInvoke("ThrowBladesEnd");
		isAttacking = false;
        vtdc.ThrowBladesAnimationEnd();
        vtdc.receiveLeftStickInput = true;
	}

	/// <summary>
	/// Same gating as ThrowBladesStart, but ThrowKnivesEnd is scheduled after 1.4 seconds.
	/// </summary>
	public void ThrowKnivesStart()
	{
	if (!isAttacking) {		
	if ((animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement")) || (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch")))  	
	{
				isAttacking = true;
				vtdc.receiveLeftStickInput = false;
                vtdc.ThrowKnivesAnimationStart();
				Invoke("ThrowKnivesEnd",1.4f);
	}
	}
}
	
	public void ThrowKnivesEnd()
	{
		CancelInvoke("ThrowKnivesEnd");
		isAttacking = false;
        vtdc.ThrowKnivesAnimationEnd();
        vtdc.receiveLeftStickInput = true;
	}

	#endregion

	#region Melee Code

	/// <summary>
	/// Compares the signed difference of the enemy's and the player's y angles, so 350 and 10 are 20
	/// apart. Facing the same way as the enemy within 90 degrees gives the knockout from behind;
	/// otherwise the counter knockout is used.
	/// </summary>
	public void SpecialAttack()
	{
        if ((vtdc.currentHealth > 0) && saz.currentTarget)
        {
            // After LookAt, the player's y angle is the bearing toward the target. The test below
            // therefore compares the enemy's facing with that bearing. Example: bearing 0 and
            // enemy yaw 45 gives 45, so the knockout is used; enemy yaw 180 gives 180, so the
            // counter is used.
            gameObject.transform.LookAt(saz.currentTarget.transform);
            if (Mathf.Abs(Mathf.DeltaAngle(transform.localEulerAngles.y, saz.currentTarget.transform.localEulerAngles.y)) <= 90)
            {
                KnockOutAttackStart();
            }
            else
            {
                CounterKnockOutAttack();
            }
        }
	}

	/// <summary>
	/// Ends the interrogation animation through vtdc, restores movement and clears saz's target so
	/// FixedUpdate and later attacks do not reuse it.
	/// </summary>
	public void InterrogationAttackEnd()
	{
        vtdc.SetInterrogationEnd();
        vtdc.receiveLeftStickInput = true;

        if (saz.currentTarget)
        {
            saz.currentTarget = null;
        }
	}



	/// <summary>
	/// Requires a living target and a free animator state. Both characters are turned to face each
	/// other, then the enemy is spun around so its back faces the player. The player steps forward
	/// to stop 0.6 units short of the enemy. The enemy is then frozen and loses its AI, character,
	/// collider and rigidbody components. KnockOutAttackEnd runs after a fixed 5 seconds.
	/// </summary>
	public void KnockOutAttackStart()
	{
		if (saz.currentTarget) 
		{
            if (saz.currentTarget.GetComponent<HealthManager>().health > 0)
            {	
			    if (GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Free Movement") || GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Free Crouch")) {
				    vtdc.receiveLeftStickInput = false;
				    gameObject.transform.LookAt (saz.currentTarget.transform);
				    saz.currentTarget.transform.LookAt (gameObject.transform);
				    // Subtracting 180 degrees after LookAt turns the enemy directly away from the
				    // player.
				    saz.currentTarget.transform.localEulerAngles = new Vector3 (saz.currentTarget.transform.localEulerAngles.x, saz.currentTarget.transform.localEulerAngles.y - 180, saz.currentTarget.transform.localEulerAngles.z);
					if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Free Movement"))
					{
						// The distance ignores height. Example: 2.0 units apart horizontally moves
						// the player forward 1.4.
						transform.Translate(0,0,((Vector3.Distance(new Vector3(gameObject.transform.localPosition.x,0,gameObject.transform.localPosition.z),new Vector3(saz.currentTarget.transform.localPosition.x,0,saz.currentTarget.transform.localPosition.z)))-0.6f));
					} 
					else if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
					{
						transform.Translate(0,0,((Vector3.Distance(new Vector3(gameObject.transform.localPosition.x,0,gameObject.transform.localPosition.z),new Vector3(saz.currentTarget.transform.localPosition.x,0,saz.currentTarget.transform.localPosition.z)))-0.6f));						
					}
				    // Destroy takes effect at the end of the frame. None of the End methods
				    // restore these components.
				    saz.currentTarget.GetComponent<UnityEngine.AI.NavMeshAgent> ().speed = 0;
				    Destroy (saz.currentTarget.GetComponent<UnityStandardAssets.Characters.ThirdPerson.AICharacterControl> ());
				    Destroy (saz.currentTarget.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter> ());
				    Destroy (saz.currentTarget.GetComponent<CapsuleCollider> ());
				    Destroy (saz.currentTarget.GetComponent<Rigidbody> ());
				    if (saz.currentTarget.transform.FindChild ("EnemyVision")) {
						saz.currentTarget.transform.FindChild ("EnemyVision").gameObject.SetActive (false);
				    }
				    // With root motion off, the knockout clip cannot move the enemy's transform.
				    saz.currentTarget.GetComponent<Animator> ().applyRootMotion = false;
				    saz.currentTarget.GetComponent<Animator> ().Play ("GetKnockOutAnim1");
                    vtdc.SetKnockoutStart();
				    Invoke ("KnockOutAttackEnd", 5f);
			    }
			}
		}
	}

	/// <summary>
	/// Restores movement and clears the target. The enemy keeps the state the start method gave it.
	/// </summary>
	public void KnockOutAttackEnd()
	{
        vtdc.SetKnockoutEnd();
        vtdc.receiveLeftStickInput = true;
		if (saz.currentTarget)
		{
			saz.currentTarget = null;
		}
	}

	/// <summary>
	/// Always uses the first counter variant.
	/// </summary>
	public void CounterKnockOutAttack()
	{
			CounterKnockOutAttack1Start ();
	}

	/// <summary>
	/// Works like KnockOutAttackStart, with these differences: the enemy is left 30 degrees off
	/// facing the player, and the approach uses the full 3D distance, stopping 0.5932034 units
	/// short when standing or 0.3 when crouched. It disables "EnemyVisionFront" rather than
	/// "EnemyVision", cross-fades over 0.3 seconds, and ends after 3 seconds.
	/// </summary>
	public void CounterKnockOutAttack1Start()
	{
		if (saz.currentTarget) 
		{
            if (saz.currentTarget.GetComponent<HealthManager>().health > 0)
            {
                if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Free Movement") || GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
                {
                    vtdc.receiveLeftStickInput = false;
                    gameObject.transform.LookAt(saz.currentTarget.transform);
                    saz.currentTarget.transform.LookAt(gameObject.transform);
                    saz.currentTarget.transform.localEulerAngles = new Vector3(saz.currentTarget.transform.localEulerAngles.x, saz.currentTarget.transform.localEulerAngles.y - 30, saz.currentTarget.transform.localEulerAngles.z);
                    if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Free Movement"))
                    {
                        // Example: 2.0 units apart moves the player forward about 1.41.
                        transform.Translate(0, 0, ((Vector3.Distance(gameObject.transform.localPosition, saz.currentTarget.transform.localPosition)) - 0.5932034f));
                    }
                    else if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
                    {
                        transform.Translate(0, 0, ((Vector3.Distance(gameObject.transform.localPosition, saz.currentTarget.transform.localPosition)) - 0.3f));
                    }

                    saz.currentTarget.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 0;
                    Destroy(saz.currentTarget.GetComponent<UnityStandardAssets.Characters.ThirdPerson.AICharacterControl>());
                    Destroy(saz.currentTarget.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>());
                    Destroy(saz.currentTarget.GetComponent<CapsuleCollider>());
                    Destroy(saz.currentTarget.GetComponent<Rigidbody>());
                    if (saz.currentTarget.transform.FindChild("EnemyVisionFront"))
                    {
                        saz.currentTarget.transform.FindChild("EnemyVisionFront").gameObject.SetActive(false);
                    }
                    saz.currentTarget.GetComponent<Animator>().applyRootMotion = false;
                    saz.currentTarget.GetComponent<Animator>().CrossFade("GetCounterKnockOutAnim1", 0.3f);
                    vtdc.SetCounterKnockoutStart();
                    Invoke("CounterKnockOutAttack1End", 3f);
                }
		}
	}
	}

	public void CounterKnockOutAttack1End()
	{
        vtdc.SetCounterKnockoutEnd();
        vtdc.receiveLeftStickInput = true;
		if (saz.currentTarget)
        {
			saz.currentTarget = null;
		}
	}

	/// <summary>
	/// Second counter variant. The enemy is left facing the player directly. The player stops 1
	/// unit short when standing or 0.8 when crouched. The clip starts with no cross-fade, and
	/// CounterKnockOutAttack2End runs after 2 seconds.
	/// </summary>
	public void CounterKnockOutAttack2Start()
	{
		if (saz.currentTarget) 
		{
            if (saz.currentTarget.GetComponent<HealthManager>().health > 0)
            {
                if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Free Movement") || GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
                {
                    vtdc.receiveLeftStickInput = false;
                    gameObject.transform.LookAt(saz.currentTarget.transform);
                    saz.currentTarget.transform.LookAt(gameObject.transform);
                    if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Free Movement"))
                    {
                        transform.Translate(0, 0, ((Vector3.Distance(gameObject.transform.localPosition, saz.currentTarget.transform.localPosition)) - 1f));
                    }
                    else if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
                    {
                        transform.Translate(0, 0, ((Vector3.Distance(gameObject.transform.localPosition, saz.currentTarget.transform.localPosition)) - 0.8f));
                    }
                    saz.currentTarget.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 0;
                    Destroy(saz.currentTarget.GetComponent<UnityStandardAssets.Characters.ThirdPerson.AICharacterControl>());
                    Destroy(saz.currentTarget.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>());
                    Destroy(saz.currentTarget.GetComponent<CapsuleCollider>());
                    Destroy(saz.currentTarget.GetComponent<Rigidbody>());
                    if (saz.currentTarget.transform.FindChild("EnemyVisionFront"))
                    {
                        saz.currentTarget.transform.FindChild("EnemyVisionFront").gameObject.SetActive(false);
                    }
                    saz.currentTarget.GetComponent<Animator>().applyRootMotion = false;
                    saz.currentTarget.GetComponent<Animator>().CrossFade("GetCounterKnockOut2Anim1", 0f);
                    vtdc.SetCounterKnockout2Start();
                    Invoke("CounterKnockOutAttack2End", 2f);
                }
		}
	} 
	}

	public void CounterKnockOutAttack2End()
	{
        vtdc.SetCounterKnockout2End();
        vtdc.receiveLeftStickInput = true;
		if (saz.currentTarget)
		{
			saz.currentTarget = null;
		}
	}

	public void SpecialMeleeAttack()
	{
        // The player must be alive and no attack may be running, so only the opening swing of
        // Melee1Start can fire from here.
        if ((vtdc.currentHealth > 0) && !isAttacking)
        {
            Melee1Start();
        }
	}

	

    /// <summary>
    /// Refuses while swimAnimatorValue is non-zero or a crate is carried, and aims through
    /// CheckDistance. From a free state it starts swing 1, which ends after 2 seconds. The combo
    /// branches do not test isAttacking, so a press during "SwordAttackA" chains swing 2 (ends
    /// after 3 s), and a press during "SwordAttackB" chains swing 3 (ends after 4 s).
    /// </summary>
    public void Melee1Start()
	{
		if (swimAnimatorValue == 0 && !inDynamicAction) {
		CheckDistance ();
		if (!isAttacking) {
					if ((animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement")) || (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch")))
					{
						isAttacking = true;
						vtdc.receiveLeftStickInput = false;
                        vtdc.SetMelee1Start();
						Invoke("Melee1End",2f);
					}
		}
					if(animator.GetCurrentAnimatorStateInfo(0).IsName("SwordAttackA"))
					{
						isAttacking = true;
						vtdc.receiveLeftStickInput = false;
                        vtdc.SetMelee2Start();
						Invoke("Melee2End",3f);
					}
					else if(animator.GetCurrentAnimatorStateInfo(0).IsName("SwordAttackB"))
					{
						isAttacking = true;
						vtdc.receiveLeftStickInput = false;
                        vtdc.SetMelee3Start();
						Invoke("Melee3End",4f);
					}
			}
		}

		/// <summary>
		/// Uses the same gating as Melee1Start for the sword set. From a free state it calls
		/// SetSword1Start, which Sword1End ends after 2 seconds. "AttackA" calls SetSwordStart,
		/// which Melee2End ends after 3 seconds. "AttackB" calls SetSword3Start, which Melee3End
		/// ends after 4 seconds.
		/// </summary>
		public void MeleeSwordStart()
		{
		if (swimAnimatorValue == 0 && !inDynamicAction) {
		CheckDistance ();
		if (!isAttacking) {
					if ((animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement")) || (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch")))
					{
						isAttacking = true;
						vtdc.receiveLeftStickInput = false;
						vtdc.SetSword1Start();
						Invoke("Sword1End",2f);
					}
		}
					if(animator.GetCurrentAnimatorStateInfo(0).IsName("AttackA"))
					{
						isAttacking = true;
						vtdc.receiveLeftStickInput = false;
                        vtdc.SetSwordStart();
						Invoke("Melee2End",3f);
					}
					else if(animator.GetCurrentAnimatorStateInfo(0).IsName("AttackB"))
					{
						isAttacking = true;
						vtdc.receiveLeftStickInput = false;
                        vtdc.SetSword3Start();
						Invoke("Melee3End",4f);
					}
			}
		}

	/// <summary>
	/// Each End method cancels its own pending Invoke, clears isAttacking, ends the animation
	/// through vtdc and restores movement.
	/// </summary>
	public void Melee1End()
	{
		CancelInvoke("Melee1End");
		isAttacking = false;
        vtdc.SetMelee1End();
        vtdc.receiveLeftStickInput = true;
	}

	public void Sword1End()
	{
		CancelInvoke("Sword1End");
		isAttacking = false;
		vtdc.SetSword1End();
		vtdc.receiveLeftStickInput = true;
	}

	public void Melee2End()
	{
		CancelInvoke("Melee2End");
		isAttacking = false;
        vtdc.SetMelee2End();
        vtdc.receiveLeftStickInput = true;
	}

	public void Melee3End()
	{
		CancelInvoke("Melee3End");
		isAttacking = false;
        vtdc.SetMelee3End();
        vtdc.receiveLeftStickInput = true;
	}

	public void SetMeleeHittingTrue()
	{
		meleeHitting = true;
	}

	public void SetMeleeHittingFalse()
	{
		meleeHitting = false;
	}

	public void SwordAttackSound()
	{
		// Random.Range with int arguments excludes the maximum, so 3 clips give index 0, 1 or 2.
		// An empty array plays nothing.
		if (meleeAttackAudios.Length > 0)
		{
			GetComponent<AudioSource>().PlayOneShot(meleeAttackAudios[Random.Range(0, meleeAttackAudios.Length)]);
		}
	}

	#endregion

	#region Collisions

	void OnCollisionEnter(Collision col)
	{
		// Shows the blocked-area text with the collided object's name as its message.
		if (col.gameObject.CompareTag ("blockedArea")) {
			uicontroller.blockedAreaText.SetActive (true);
			uicontroller.blockedAreaText.transform.FindChild ("Text").GetComponent<UnityEngine.UI.Text> ().text = col.gameObject.name;
		}
		if (col.gameObject.CompareTag ("Water")) {
            vtdc.crouch = false;
			// Both ramps are stopped first so only one changes "Swim" at a time. StopCoroutine by
			// name only stops coroutines started by name, which is why StartCoroutine uses strings
			// too.
			StopCoroutine ("SetSwimTo0");
			StopCoroutine ("SetSwimTo1");
			StartCoroutine ("SetSwimTo1");
		}
	}
	
	void OnCollisionExit(Collision col)
	{
		// Hides the blocked-area text and clears it.
		if (col.gameObject.CompareTag ("blockedArea")) {
			uicontroller.blockedAreaText.SetActive (false);
			uicontroller.blockedAreaText.transform.FindChild ("Text").GetComponent<UnityEngine.UI.Text> ().text = string.Empty;
		}
		if (col.gameObject.CompareTag ("Water")) {
            vtdc.crouch = false;
			StopCoroutine ("SetSwimTo0");
			StopCoroutine ("SetSwimTo1");
			StartCoroutine ("SetSwimTo0");
		}
	}
	
	/// <summary>
	/// Starts from the animator's current value and adds 0.1 after each wait of at least 0.01
	/// seconds, which is never shorter than a frame. Any overshoot is clamped. Example: starting at
	/// 0.35, the value runs 0.45 … 1.05 and is then set to 1. Each step also clears
	/// vtdc.isWalkOnly.
	/// </summary>
	IEnumerator SetSwimTo1()
	{
		swimAnimatorValue = animator.GetFloat ("Swim");
		while (swimAnimatorValue < 1) {
			yield return new WaitForSeconds(0.01f);
			swimAnimatorValue +=0.1f;
			animator.SetFloat ("Swim", swimAnimatorValue);
			vtdc.isWalkOnly = false;
		}
		if (swimAnimatorValue > 1) {
			swimAnimatorValue = 1;
			animator.SetFloat ("Swim", swimAnimatorValue);
		}
	}
	
	/// <summary>
	/// Mirror of SetSwimTo1. The clamp to exactly 0 matters because the melee starts require
	/// swimAnimatorValue == 0.
	/// </summary>
	IEnumerator SetSwimTo0()
	{
		swimAnimatorValue = animator.GetFloat ("Swim");
		while (swimAnimatorValue > 0) {
			yield return new WaitForSeconds(0.01f);
			swimAnimatorValue -=0.1f;
			animator.SetFloat ("Swim", swimAnimatorValue);
		}
		if (swimAnimatorValue < 0) {
			swimAnimatorValue = 0;
			animator.SetFloat ("Swim", swimAnimatorValue);
		}
	}

	#endregion

	#region Dynamic Actions

	/// <summary>
	/// Picks up when nothing is carried and drops when a crate is carried. Both only happen when
	/// saz's interactionType is allowPick at that moment.
	/// </summary>
	public void DynamicActionButton ()
	{
			if (!inDynamicAction) {
				if (saz.interactionType == SpecialAttackZoneScript.InteractionType.allowPick) {
						CratePickDrop (true);
				} 
			} else if (inDynamicAction) {
					if (saz.interactionType == SpecialAttackZoneScript.InteractionType.allowPick)
						CratePickDrop (false);
			}
	}

	/// <summary>
	/// Picking up makes the crate's body kinematic, disables its collider, parents it to the player
	/// at local (0, 1.5, 0.2) tilted -12 degrees, and sets walk-only mode. Dropping reverses each
	/// of these steps, and unparenting leaves the crate at its current world position. Both
	/// directions act on saz.currentTarget_Dynamic as it is at call time.
	/// </summary>
	void CratePickDrop (bool isPicked)
	{
			if (isPicked) {
					saz.currentTarget_Dynamic.GetComponent<Rigidbody> ().isKinematic = true;
					saz.currentTarget_Dynamic.GetComponent<Collider> ().enabled = false;
					saz.currentTarget_Dynamic.transform.parent = transform;
					saz.currentTarget_Dynamic.transform.localPosition = new Vector3 (0, 1.5f, 0.2f);
					saz.currentTarget_Dynamic.transform.localRotation = Quaternion.Euler (-12, 0, 0);
					inDynamicAction = true;
					animator.SetBool ("InDynamicAction", inDynamicAction);
					animator.SetFloat ("PickCrate", 1);
					vtdc.isWalkOnly = true;
			} else {
					saz.currentTarget_Dynamic.GetComponent<Rigidbody> ().isKinematic = false;
					saz.currentTarget_Dynamic.GetComponent<Collider> ().enabled = true;
					saz.currentTarget_Dynamic.transform.parent = null;
					inDynamicAction = false;
					animator.SetBool ("InDynamicAction", inDynamicAction);
					animator.SetFloat ("PickCrate", 0);
					vtdc.isWalkOnly = false;
			}
	}

	#endregion
}
