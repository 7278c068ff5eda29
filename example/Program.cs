// The start: builds a small level in code and runs it on the engine stand-in while the fire button
// is held, as a player would, then prints what happened.
using System;
using UnityEngine;

GameManager gm = Level.Managers();
PlayerScript player = Level.Player(gm);
EnemyAI_Alternate enemy = Level.Enemy(new Vector3(4, 0, 8), 100);
HealthManager health = enemy.GetComponent<HealthManager>();
player.enemiesInSight.Add(enemy.gameObject);
Host.Step(0.02f);
Console.WriteLine("Enemy health before: " + health.health);

player.Firing();
for (int shot = 1; shot <= 5 && !enemy.isDead; shot++)
{
	Host.Run(0.5f);
	player.WeaponFire();
	Console.WriteLine("Shot " + shot + ": the player faces " + player.transform.eulerAngles.y.ToString("F0")
		+ " degrees, the enemy's health is " + health.health + (enemy.playerDetected ? ", it has seen the player" : ""));
}
player.StopFiring();
Host.Run(1);

Console.WriteLine("Enemy health after: " + health.health + (enemy.isDead ? ", the enemy is dead" : ""));
