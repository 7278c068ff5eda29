// The host's part, as a scene would hold it: the objects the scripts find by name, the player and
// an enemy. The start and the tests build their levels from these.
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Invector.CharacterController;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.Utility;

public static class Level
{
	public static GameManager Managers()
	{
		UIController ui = new GameObject("UIController").AddComponent<UIController>();
		ui.gameObject.AddComponent<AudioSource>();
		ui.FadePanel = new GameObject("FadePanel");
		ui.FadePanel.AddComponent<EasyTween>().panel = Child(ui.FadePanel, "Fade", false);
		ui.InGameUI = new GameObject("InGameUI");
		ui.vehicleControls = Child(ui.gameObject, "VehicleControls", false);
		ui.blockedAreaText = Child(ui.gameObject, "BlockedAreaText", false);
		Child(ui.blockedAreaText, "Text", true).AddComponent<Text>();
		ui.levelCompletePanel = Child(ui.gameObject, "LevelCompletePanel", false);
		ui.levelFailPanel = Child(ui.gameObject, "LevelFailPanel", false);
		ui.buttonPress = Clip(0.1f);
		GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
		gm.uicontroller = ui;
		gm.player_Cam = new GameObject("PlayerCamera");
		gm.minimapCam = new GameObject("MinimapCamera");
		gm.minimapCam.AddComponent<MiniCameraScript>().camera = gm.player_Cam.transform;
		gm.slowmoCamera = new GameObject("SlowmoCamera");
		gm.slowmoCamera.AddComponent<SmoothFollow>();
		gm.slowmoCamera.SetActive(false);
		return gm;
	}

	public static PlayerScript Player(GameManager gm)
	{
		GameObject player = new GameObject("Player") { tag = "Player" };
		player.AddComponent<Animator>();
		player.AddComponent<AudioSource>();
		player.AddComponent<vTopDownController>();
		player.AddComponent<CapsuleCollider>();
		player.AddComponent<Rigidbody>();
		PlayerScript ps = player.AddComponent<PlayerScript>();
		PlayerWeaponScript weapon = ps.player_weapon = player.AddComponent<PlayerWeaponScript>();
		weapon.enemyTags.AddRange(new[] { "Enemy", "NPC" });
		weapon.damage = 25;
		weapon.fireSound = Clip(0.3f);
		weapon.muzzleFlash = Child(player, "MuzzleFlash", false);
		weapon.fireRaycastOrigin = Child(player, "GunPoint", true).transform;
		weapon.fireRaycastOrigin.localPosition = new Vector3(0, 0.2f, 0.3f);
		ps.saz = Child(player, "AttackZone", true).AddComponent<SpecialAttackZoneScript>();
		Collider zone = ps.saz.gameObject.AddComponent<Collider>();
		zone.isTrigger = true;
		zone.size = new Vector3(3, 2, 3);
		ps.saz.Player_parent = player;
		ps.saz.targetTags.Add("Enemy");
		ps.saz.Special_button = new GameObject("Special_button").AddComponent<Button>();
		ps.saz.Special_button.interactable = false;
		ps.saz.Action_button = new GameObject("Action_button").AddComponent<Button>();
		ps.saz.Action_button.gameObject.SetActive(false);
		gm.player = player;
		return ps;
	}

	public static EnemyAI_Alternate Enemy(Vector3 position, int health)
	{
		GameObject enemy = new GameObject("Enemy") { tag = "Enemy" };
		enemy.transform.position = position;
		enemy.AddComponent<Animator>();
		enemy.AddComponent<CapsuleCollider>();
		enemy.AddComponent<Rigidbody>();
		enemy.AddComponent<NavMeshAgent>();
		enemy.AddComponent<AICharacterControl>();
		enemy.AddComponent<ThirdPersonCharacter>();
		enemy.AddComponent<HealthManager>().health = health;
		Child(enemy, "EnemyVision", true);
		return enemy.AddComponent<EnemyAI_Alternate>();
	}

	public static GameObject Child(GameObject parent, string name, bool active)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform);
		child.transform.localPosition = new Vector3(0, 0, 0);
		child.SetActive(active);
		return child;
	}

	public static AudioClip Clip(float seconds) => AudioClip.Create("clip", (int)(seconds * 44100), 1, 44100, false);
}
