using UnityEngine;
using Xunit;

public class CombatTests : Scene
{
	[Fact]
	public void GunFireTurnsToTheNearestLivingEnemyAndHitsIt()
	{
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
		Assert.Equal(315, ps.transform.eulerAngles.y, 1);

		ps.WeaponFire();
		Assert.Equal(75, near.GetComponent<HealthManager>().health);
		Assert.True(near.playerDetected);
		Assert.Equal(100, far.GetComponent<HealthManager>().health);
		Assert.True(ps.GetComponent<AudioSource>().isPlaying);
		Assert.True(ps.player_weapon.muzzleFlash.activeSelf);

		ps.StopFiring();
		Assert.Null(ps.currentFireTarget);
	}
}
