/*
 * Drives PlayerScript combat through the scene helpers: each test builds the player and enemies
 * with Level, advances the engine with Host.Step or Host.Run, then calls the script's public
 * handlers in the order that input and animation events would. It checks targets, health, animator
 * states, UI objects and time scale. The Scene constructor resets the engine and managers before
 * each test. Armed, Plays and Thrower are shared setup and check helpers for the tests that follow
 * them.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.Utility;
using Xunit;

public class CombatTests : Scene
{
	// The player with its weapon buttons and meshes, as the scene gives them.
	PlayerScript Armed()
	{
		// Every public GameObject field gets a fresh object named after it, so weapon switching
		// has meshes and buttons to toggle. currentFireTarget is left as Level.Player set it,
		// because it holds the aimed enemy rather than a weapon part.
		PlayerScript ps = Level.Player(gm);
		foreach (FieldInfo f in typeof(PlayerScript).GetFields())
			if (f.FieldType == typeof(GameObject) && f.Name != "currentFireTarget")
				f.SetValue(ps, new GameObject(f.Name));
		return ps;
	}

	/// <summary>
	/// Reads only layer 0 of the component's Animator, so a state playing on any other layer does
	/// not count.
	/// </summary>
	static bool Plays(Component c, string state) => c.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);

	[Fact]
	public void GunFireTurnsToTheNearestLivingEnemyAndHitsIt()
	{
		// The dead enemy is nearest, at 3 units, but is flagged dead. Near is about 8.5 units away
		// (the square root of 72) and far is 20 away, so near must be chosen.
		PlayerScript ps = Level.Player(gm);
		EnemyAI_Alternate dead = Level.Enemy(new Vector3(0, 0, 3), 0);
		dead.isDead = true;
		EnemyAI_Alternate far = Level.Enemy(new Vector3(0, 0, 20), 100);
		EnemyAI_Alternate near = Level.Enemy(new Vector3(-6, 0, 6), 100);
		ps.enemiesInSight.AddRange(new[] { dead.gameObject, far.gameObject, near.gameObject });
		Host.Step(0.02f);

		ps.Firing();
		Host.Step(0.02f);
		Assert.Same(near.gameObject, ps.currentFireTarget);
		Assert.DoesNotContain(dead.gameObject, ps.enemiesInSight);
		// Facing near from the origin, atan2(-6, 6) is -45 degrees, which Unity reports as 315.
		// The value is compared to one decimal place.
		Assert.Equal(315, ps.transform.eulerAngles.y, 1);

		ps.WeaponFire();
		// One shot takes 25 of near's 100 health and makes it detect the player; far is not hit.
		Assert.Equal(75, near.GetComponent<HealthManager>().health);
		Assert.True(near.playerDetected);
		Assert.Equal(100, far.GetComponent<HealthManager>().health);
		Assert.True(ps.GetComponent<AudioSource>().isPlaying);
		Assert.True(ps.player_weapon.muzzleFlash.activeSelf);

		// Stopping fire drops the aim target.
		ps.StopFiring();
		Assert.Null(ps.currentFireTarget);
	}

	[Fact]
	public void ShootingAnNpcDeadFailsTheLevel()
	{
		PlayerScript ps = Level.Player(gm);
		// An NPC-tagged object with 30 health stands 5 units straight ahead.
		GameObject npc = new GameObject("Pedestrian") { tag = "NPC" };
		npc.transform.position = new Vector3(0, 0, 5);
		npc.AddComponent<CapsuleCollider>();
		npc.AddComponent<HealthManager>().health = 30;
		npc.AddComponent<NPCScript>();
		Host.Step(0.02f);

		// With 30 health, the first shot leaves the NPC alive; only the second shot, which drops
		// it, shows the fail panel.
		ps.WeaponFire();
		Assert.False(gm.uicontroller.levelFailPanel.activeSelf);
		ps.WeaponFire();
		Assert.True(gm.uicontroller.levelFailPanel.activeSelf);
	}

	[Fact]
	public void SelectNextWeaponSkipsUnownedSwordsAndWrapsToNone()
	{
		PlayerScript ps = Armed();
		// Owning only the axe and the king sword makes the cycle None, Axe, KingSword, None,
		// skipping the ninja and knight swords.
		ps.axe = ps.King = true;

		ps.SelectNextWeapon();
		Assert.Equal(PlayerScript.WeaponState.Axe, ps.weaponState);
		Assert.True(ps.Axe.activeSelf && ps.AxeButton.activeSelf);
		// While a sword is selected, the generic attack button is hidden.
		Assert.False(ps.NinjaSword.activeSelf || ps.NinjaSwordButton.activeSelf || ps.Attack_Button.activeSelf);

		ps.SelectNextWeapon();
		Assert.Equal(PlayerScript.WeaponState.KingSword, ps.weaponState);
		Assert.True(ps.KingSword.activeSelf && ps.KingSwordButton.activeSelf);
		Assert.False(ps.Axe.activeSelf || ps.KnightSword.activeSelf);

		ps.SelectNextWeapon();
		Assert.Equal(PlayerScript.WeaponState.None, ps.weaponState);
		Assert.True(ps.Attack_Button.activeSelf);
		Assert.False(ps.KingSword.activeSelf || ps.KingSwordButton.activeSelf);
	}

	[Fact]
	public void SelectThrowingWeaponSkipsUnownedWeapons()
	{
		PlayerScript ps = Armed();
		// With no throwing weapon owned, the selection stays at blade.
		ps.SelectThrowingWeapon();
		Assert.Equal(PlayerScript.ThrowingWeapon.blade, ps.throweapon);
		// Once the blade is owned and selected, selecting again stays on it and shows only its
		// button. After the knife is also owned, the next select moves to the knife.
		ps.blade = true;
		ps.throweapon = PlayerScript.ThrowingWeapon.blade;

		ps.SelectThrowingWeapon();
		Assert.Equal(PlayerScript.ThrowingWeapon.blade, ps.throweapon);
		Assert.True(ps.bladeButton.activeSelf);
		Assert.False(ps.KnifeButton.activeSelf);

		ps.knife = true;
		ps.SelectThrowingWeapon();
		Assert.Equal(PlayerScript.ThrowingWeapon.knife, ps.throweapon);
		Assert.True(ps.KnifeButton.activeSelf);
		Assert.False(ps.bladeButton.activeSelf);
	}

	/// <summary>
	/// Builds a player whose weapon has blade and knife meshes with Rigidbodies, parked 100 units
	/// below the origin, plus one enemy in sight at the given position and health.
	/// </summary>
	PlayerScript Thrower(out GameObject target, Vector3 at, int health)
	{
		PlayerScript ps = Level.Player(gm);
		ps.player_weapon.bladeMesh = new GameObject("Blade");
		ps.player_weapon.knifMesh = new GameObject("Knife");
		foreach (GameObject mesh in new[] { ps.player_weapon.bladeMesh, ps.player_weapon.knifMesh })
		{
			mesh.AddComponent<Rigidbody>();
			mesh.transform.position = new Vector3(0, -100, 0);
		}
		target = Level.Enemy(at, health).gameObject;
		ps.enemiesInSight.Add(target);
		Host.Step(0.02f);
		return ps;
	}

	[Fact]
	public void ThrowingABladeAtAFarUnawareEnemyFollowsItInSlowMotion()
	{
		// The enemy is 15 units ahead and has not detected the player.
		PlayerScript ps = Thrower(out GameObject target, new Vector3(0, 0, 15), 100);
		ps.ThrowBladesStart();
		Assert.True(ps.isAttacking);
		// Throwing locks the left stick until the attack ends.
		Assert.False(ps.vtdc.receiveLeftStickInput);
		Host.Step(0.02f);
		Assert.True(Plays(ps, "ThrowBlades"));

		ps.ThrowBladesFire();
		// The slow-motion camera follows the thrown clone, which flies at 20 units per second
		// along z toward the target straight ahead, with no drift in x.
		Transform blade = gm.slowmoCamera.GetComponent<SmoothFollow>().target;
		Assert.Equal("Blade(Clone)", blade.gameObject.name);
		Assert.Equal(20, blade.GetComponent<Rigidbody>().velocity.z, 3);
		Assert.True(gm.slowmoCamera.activeSelf);
		Assert.True(Time.timeScale < 1);
		Host.Step(0.02f);
		Assert.True(blade.position.z > -100 + 0.3f);
		Assert.Equal(0, blade.position.x, 3);

		// Within 4 seconds slow motion ends and time scale is back to 1. Within 2 more seconds the
		// attack is over and free movement resumes.
		Host.Run(4);
		Assert.Equal(1, Time.timeScale);
		Assert.False(gm.slowmoCamera.activeSelf);
		Host.Run(2);
		Assert.False(ps.isAttacking);
		Assert.True(ps.vtdc.receiveLeftStickInput);
		Assert.True(Plays(ps, "Free Movement"));
	}

	[Fact]
	public void ThrowsStartOnlyFromFreeMovementAndSlowDownOnlyForTheirTargets()
	{
		PlayerScript ps = Thrower(out GameObject target, new Vector3(0, 0, 15), 100);
		target.GetComponent<EnemyAI_Alternate>().playerDetected = true;
		// A throw start is ignored while firing. StopFiring plus one frame returns the player to
		// free movement, so the next start takes.
		ps.Firing();
		Host.Step(0.02f);
		ps.ThrowKnivesStart();
		Assert.False(ps.isAttacking);
		ps.StopFiring();
		Host.Step(0.02f);

		ps.ThrowKnivesStart();
		Assert.True(ps.isAttacking);
		ps.ThrowKnivesFire();
		// At 100 health and 15 units, no slow motion follows. At 10 health it does, but not once
		// the target is moved to 8 units.
		Assert.False(ps.player_weapon.slowmoa_active);
		target.GetComponent<HealthManager>().health = 10;
		ps.ThrowKnivesTarget();
		Assert.False(ps.player_weapon.slowmoa_active);
		ps.ThrowKnivesFire();
		Assert.True(ps.player_weapon.slowmoa_active);
		target.transform.position = new Vector3(0, 0, 8);
		ps.ThrowKnivesFire();
		Assert.False(ps.player_weapon.slowmoa_active);
		// After 6 seconds the knife attack has run out and isAttacking is clear.
		Host.Run(6);
		Assert.False(ps.isAttacking);
	}

	[Fact]
	public void SpecialAttackFromBehindKnocksTheEnemyOutAcrossNorth()
	{
		PlayerScript ps = Level.Player(gm);
		// The enemy stands at 350 degrees from the player and faces 10 degrees: both face one way.
		EnemyAI_Alternate enemy = Level.Enemy(new Vector3(-0.26f, 0, 1.48f), 100);
		enemy.transform.eulerAngles = new Vector3(0, 10, 0);
		Host.Step(0.02f);
		// One frame is enough for the special attack zone to pick the enemy and enable its button.
		Assert.Same(enemy.gameObject, ps.saz.currentTarget);
		Assert.True(ps.saz.Special_button.interactable);

		ps.SpecialAttack();
		Host.Step(0.02f);
		Assert.True(Plays(enemy, "GetKnockOutAnim1"));
		Assert.True(Plays(ps, "KnockOut"));
		// The knocked-out enemy loses its movement speed, AI, character, collider, Rigidbody and
		// vision object.
		Assert.Equal(0, enemy.GetComponent<NavMeshAgent>().speed);
		Assert.Null(enemy.GetComponent<AICharacterControl>());
		Assert.Null(enemy.GetComponent<ThirdPersonCharacter>());
		Assert.Null(enemy.GetComponent<CapsuleCollider>());
		Assert.Null(enemy.GetComponent<Rigidbody>());
		Assert.False(enemy.transform.FindChild("EnemyVision").gameObject.activeSelf);
		Assert.False(ps.vtdc.receiveLeftStickInput);

		// Five seconds later control returns and the zone has dropped its target.
		Host.Run(5);
		Assert.True(ps.vtdc.receiveLeftStickInput);
		Assert.Null(ps.saz.currentTarget);
	}

	[Fact]
	public void FacingEnemiesGetTheCounterKnockouts()
	{
		PlayerScript ps = Level.Player(gm);
		EnemyAI_Alternate enemy = Level.Enemy(new Vector3(0, 0, 1.5f), 100);
		// Turned 180 degrees, the enemy faces the player, so the same button plays the counter
		// knockout instead.
		enemy.transform.eulerAngles = new Vector3(0, 180, 0);
		Host.Step(0.02f);

		ps.SpecialAttack();
		Host.Step(0.02f);
		Assert.True(Plays(enemy, "GetCounterKnockOutAnim1"));
		Host.Run(3);
		Assert.True(ps.vtdc.receiveLeftStickInput);
		Assert.Null(ps.saz.currentTarget);

		// A fresh enemy at the same spot receives the second counter knockout, which hands control
		// back within 2 seconds.
		EnemyAI_Alternate second = Level.Enemy(new Vector3(0, 0, 1.5f), 100);
		Host.Step(0.02f);
		ps.CounterKnockOutAttack2Start();
		Host.Step(0.02f);
		Assert.True(Plays(second, "GetCounterKnockOut2Anim1"));
		Assert.False(ps.vtdc.receiveLeftStickInput);
		Host.Run(2);
		Assert.True(ps.vtdc.receiveLeftStickInput);
		Assert.Null(ps.saz.currentTarget);

		Level.Enemy(new Vector3(0, 0, 1), 100);
		Host.Step(0.02f);
		// A third enemy is in reach. With the stick forced off, InterrogationAttackEnd restores it
		// and clears the target at once, without a frame.
		ps.vtdc.receiveLeftStickInput = false;
		ps.InterrogationAttackEnd();
		Assert.True(ps.vtdc.receiveLeftStickInput);
		Assert.Null(ps.saz.currentTarget);
	}

	[Fact]
	public void MeleeComboQueuesItsHitsAndEndsByTime()
	{
		PlayerScript ps = Level.Player(gm);
		// A single half-second clip is enough for SwordAttackSound to start the AudioSource.
		ps.meleeAttackAudios = new[] { Level.Clip(0.5f) };
		Host.Step(0.02f);

		// Calls one handler, steps a frame, and checks which animator state is playing.
		void Press(System.Action press, string state)
		{
			press();
			Host.Step(0.02f);
			Assert.True(Plays(ps, state));
		}

		// A second special press does not move past SwordAttackA; the following Melee1Start
		// presses advance the combo to B and then C.
		Press(ps.SpecialMeleeAttack, "SwordAttackA");
		Press(ps.SpecialMeleeAttack, "SwordAttackA");
		Press(ps.Melee1Start, "SwordAttackB");
		Press(ps.Melee1Start, "SwordAttackC");
		// These animation-event calls open and close the hit window.
		ps.SetMeleeHittingTrue();
		ps.SwordAttackSound();
		Assert.True(ps.meleeHitting);
		Assert.True(ps.GetComponent<AudioSource>().isPlaying);
		ps.SetMeleeHittingFalse();
		Assert.False(ps.meleeHitting);

		// With no more presses, the combo times out within 4 seconds.
		Host.Run(4);
		Assert.False(ps.isAttacking);
		Assert.True(ps.vtdc.receiveLeftStickInput);
		Assert.True(Plays(ps, "Free Movement"));

		Press(ps.MeleeSwordStart, "AttackA");
		Press(ps.MeleeSwordStart, "AttackB");
		Press(ps.MeleeSwordStart, "AttackC");
		Host.Run(4);

		// During a dynamic action, melee input is ignored and the player stays in free movement.
		ps.inDynamicAction = true;
		Press(ps.Melee1Start, "Free Movement");
		Assert.False(ps.isAttacking);
	}

	[Fact]
	public void ALivingEnemyInTheZoneTurnsAlertOnceThePlayerIsDead()
	{
		PlayerScript ps = Level.Player(gm);
		EnemyAI_Alternate enemy = Level.Enemy(new Vector3(0, 0, 1.5f), 100);
		Host.Step(0.02f);
		// Two frames with a living player leave the enemy calm; dropping the player's health to 0
		// turns it alert.
		Host.Step(0.02f);
		Assert.False(Plays(enemy, "Alert"));

		ps.vtdc.currentHealth = 0;
		Host.Step(0.02f);
		Assert.True(Plays(enemy, "Alert"));

		// A dead player can start neither knockout.
		ps.SpecialAttack();
		Host.Step(0.02f);
		Assert.False(Plays(ps, "KnockOut") || Plays(ps, "CounterKnockOut"));

		// At 9 units the enemy is outside the zone, which drops its target and disables the
		// button.
		enemy.transform.position = new Vector3(0, 0, 9);
		Host.Step(0.02f);
		Assert.Null(ps.saz.currentTarget);
		Assert.False(ps.saz.Special_button.interactable);
	}
}
