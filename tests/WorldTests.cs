/*
 * Places objects with colliders around a player, raft, pool, patrol or camera, steps the engine,
 * and checks positions, flags and UI that the world scripts set. Thing makes a named, tagged
 * collider at a point, and Walker builds a NavMesh patrol over waypoint objects. The tests move
 * objects between frames to make and break contacts or to enter and leave zones.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.Utility;
using Xunit;

public class WorldTests : Scene
{
	/// <summary>
	/// The scripts react to the tag and name; trigger chooses between trigger contact and solid
	/// contact.
	/// </summary>
	static GameObject Thing(string name, string tag, Vector3 at, bool trigger = false)
	{
		GameObject thing = new GameObject(name) { tag = tag };
		thing.transform.position = at;
		thing.AddComponent<Collider>().isTrigger = trigger;
		return thing;
	}

	[Fact]
	public void SwimmingRampsTheSwimValueAndBlocksMelee()
	{
		PlayerScript ps = Level.Player(gm);
		// Entering water clears a crouch that was set beforehand.
		ps.GetComponent<Invector.vThirdPersonMotor>().crouch = true;
		GameObject water = Thing("Lake", "Water", new Vector3(0, 0, 0));
		// Half a second in water ramps the animator's Swim value to 1 and blocks melee; half a
		// second out brings it back to 0, and melee works again.
		Host.Run(0.5f);
		Assert.Equal(1, ps.GetComponent<Animator>().GetFloat("Swim"));
		Assert.False(ps.vtdc.crouch);
		ps.Melee1Start();
		Assert.False(ps.isAttacking);

		water.transform.position = new Vector3(0, 0, 10);
		Host.Run(0.5f);
		Assert.Equal(0, ps.GetComponent<Animator>().GetFloat("Swim"));
		ps.Melee1Start();
		Assert.True(ps.isAttacking);
	}

	[Fact]
	public void ABlockedAreaShowsItsNameWhileTouched()
	{
		Level.Player(gm);
		// At 0.8 units the cliff touches the player, and its object name becomes the warning text.
		// Moved to 5 units, the warning hides and the text is emptied.
		GameObject cliff = Thing("Cliff edge", "blockedArea", new Vector3(0, 0, 0.8f));
		Text text = gm.uicontroller.blockedAreaText.transform.FindChild("Text").GetComponent<Text>();
		Host.Step(0.02f);
		Assert.True(gm.uicontroller.blockedAreaText.activeSelf);
		Assert.Equal("Cliff edge", text.text);

		cliff.transform.position = new Vector3(0, 0, 5);
		Host.Step(0.02f);
		Assert.False(gm.uicontroller.blockedAreaText.activeSelf);
		Assert.Equal("", text.text);
	}

	[Fact]
	public void ACrateInReachIsPickedUpAndDropped()
	{
		PlayerScript ps = Level.Player(gm);
		// A crate 1.8 units ahead is in reach and shows the Action button. A second object
		// arriving at the same spot does not replace the first target.
		GameObject crate = Thing("D_Crate", "Untagged", new Vector3(0, 0, 1.8f));
		Rigidbody body = crate.AddComponent<Rigidbody>();
		Host.Step(0.02f);
		Assert.True(ps.saz.Action_button.gameObject.activeSelf);
		Assert.Same(crate, ps.saz.currentTarget_Dynamic);
		GameObject box = Thing("D_Box", "Untagged", new Vector3(0, 0, 1.8f));
		Host.Step(0.02f);
		box.transform.position = new Vector3(0, 0, 50);
		Host.Step(0.02f);
		Assert.True(ps.saz.Action_button.gameObject.activeSelf);
		Assert.Same(crate, ps.saz.currentTarget_Dynamic);
		// At 5 units the crate is out of reach, so the button hides and the target clears; moving
		// it back makes it the target again.
		crate.transform.position = new Vector3(0, 0, 5);
		Host.Step(0.02f);
		Assert.False(ps.saz.Action_button.gameObject.activeSelf);
		Assert.Null(ps.saz.currentTarget_Dynamic);
		crate.transform.position = new Vector3(0, 0, 1.8f);
		Host.Step(0.02f);

		// Picking up makes the body kinematic, turns off its collider, parents the crate to the
		// player at local height 1.5 and 0.2 ahead, and limits the player to walking.
		ps.DynamicActionButton();
		Host.Step(0.02f);
		Assert.True(body.isKinematic);
		Assert.False(crate.GetComponent<Collider>().enabled);
		Assert.Same(ps.transform, crate.transform.parent);
		Assert.Equal(1.5f, crate.transform.localPosition.y, 3);
		Assert.Equal(0.2f, crate.transform.localPosition.z, 3);
		Assert.True(ps.vtdc.isWalkOnly);
		Assert.True(ps.saz.Action_button.gameObject.activeSelf);

		// A second press drops the crate, undoing each of these and ending the dynamic action.
		ps.DynamicActionButton();
		Assert.False(body.isKinematic);
		Assert.True(crate.GetComponent<Collider>().enabled);
		Assert.Null(crate.transform.parent);
		Assert.False(ps.inDynamicAction);
		Assert.False(ps.vtdc.isWalkOnly);
	}

	[Fact]
	public void TrafficTracksComeBackThroughThePool()
	{
		List<GameObject> prefabs = new List<GameObject>();
		foreach (string name in new[] { "Car", "Truck" })
		{
			GameObject prefab = new GameObject(name);
			prefab.AddComponent<PooledTrack>().trackSpeed = 50;
			prefab.SetActive(false);
			prefabs.Add(prefab);
		}
		TrafficPool pool = new GameObject("Traffic").AddComponent<TrafficPool>();
		pool.objectsToPool = prefabs.ToArray();
		// Seven clones from two prefabs alternate Car, Truck, so index 5 is a Truck and index 6 a
		// Car. All start inactive under the pool.
		pool.amountToPool = 7;
		pool.poolStartPos = new GameObject("Start");
		Host.Step(0.02f);
		Assert.Equal(7, pool.pooledObjects.Count);
		Assert.Equal("Truck(Clone)", pool.pooledObjects[5].name);
		Assert.Equal("Car(Clone)", pool.pooledObjects[6].name);
		Assert.All(pool.pooledObjects, o => Assert.False(o.activeSelf || o.transform.parent != pool.transform));

		// InitialTracks places six clones 50 apart along x, from 50 to 300, and leaves the seventh
		// for Shoot.
		pool.InitialTracks();
		for (int i = 0; i < 6; i++)
			Assert.Equal(50 * (i + 1), pool.pooledObjects[i].transform.position.x);
		// At trackSpeed 50, a track is 50 along local z after one second. By 2.1 seconds each has
		// come back active, between z 3 and 7, on its own x.
		Host.Run(1);
		Assert.Equal(50, pool.pooledObjects[0].transform.localPosition.z, 1);
		Host.Run(1.1f);
		for (int i = 0; i < 6; i++)
		{
			Assert.True(pool.pooledObjects[i].activeSelf);
			Assert.Equal(50 * (i + 1), pool.pooledObjects[i].transform.localPosition.x);
			Assert.InRange(pool.pooledObjects[i].transform.localPosition.z, 3, 7);
		}

		// Shoot puts the free clone at local (x, 0, z) = (400, 0, 2). With no clone left, a second
		// shot still leaves all seven active.
		pool.Shoot(2, 400);
		Assert.Equal(new Vector3(400, 0, 2).ToString(), pool.pooledObjects[6].transform.localPosition.ToString());
		pool.Shoot(2, 450);
		Assert.Equal(7, pool.pooledObjects.FindAll(o => o.activeSelf).Count);
	}

	[Fact]
	public void TheRaftFollowsTheStickAndCompletesTheLevelOnce()
	{
		GameObject player = new GameObject("Player");
		player.AddComponent<Animator>();
		GameObject raft = Thing("Raft", "Untagged", new Vector3(0, 0, 0));
		raft.AddComponent<Rigidbody>();
		raft.AddComponent<AudioSource>();
		RaftController rc = raft.AddComponent<RaftController>();
		rc.player = player;
		rc.leftStick = new GameObject("Stick").AddComponent<TouchController>();
		rc.splashAudio = new[] { Level.Clip(1) };
		// A trigger box 20 units on a side at z 50 marks the end of the level.
		GameObject target = Thing("Shore", "LevelCompleteTarget", new Vector3(0, 0, 50), true);
		target.GetComponent<Collider>().size = new Vector3(20, 20, 20);

		// Full forward stick moves the raft along z, sets the rider's Speed to 1 and plays a
		// splash. Adding full right stick turns it to a heading between 1 and 180 degrees.
		rc.leftStick.axes["Vertical"] = 1;
		Host.Run(0.2f);
		Assert.True(raft.transform.position.z > 0);
		Assert.Equal(1, player.GetComponent<Animator>().GetFloat("Speed"));
		Assert.True(raft.GetComponent<AudioSource>().isPlaying);
		rc.leftStick.axes["Horizontal"] = 1;
		Host.Run(0.1f);
		Assert.InRange(raft.transform.eulerAngles.y, 1, 180);

		// Reaching the target deactivates it at once, and the complete panel shows within a
		// second.
		raft.transform.position = target.transform.position;
		Host.Step(0.02f);
		Assert.False(target.activeSelf);
		Host.Run(1);
		Assert.True(gm.uicontroller.levelCompletePanel.activeSelf);
	}

	[Fact]
	public void TakingARideSwapsThePlayerForTheHorse()
	{
		PlayerScript ps = Level.Player(gm);
		TakeRide ride = new GameObject("Stable").AddComponent<TakeRide>();
		ride.horseRide = new GameObject("HorseRide");
		ride.horseRide.SetActive(false);
		ride.horseidl = new GameObject("HorseIdle");
		ride.horseidl.transform.position = new Vector3(10, 0, 20);
		ride.freecam = new GameObject("FreeCamera");
		ride.freecam.SetActive(false);
		GameObject fade = gm.uicontroller.FadePanel.GetComponent<EasyTween>().panel;
		Host.Step(0.02f);

		// Ride shows the fade. Within 2.6 seconds it swaps the player, idle horse, player camera
		// and game UI for the riding horse, free camera and vehicle controls, with the ride placed
		// at the idle horse's z of 20.
		ride.Ride();
		Assert.True(fade.activeSelf);
		Host.Run(2.6f);
		Assert.False(fade.activeSelf);
		Assert.False(ps.gameObject.activeSelf || ride.horseidl.activeSelf || gm.player_Cam.activeSelf || gm.uicontroller.InGameUI.activeSelf);
		Assert.True(ride.horseRide.activeSelf && ride.freecam.activeSelf && gm.uicontroller.vehicleControls.activeSelf);
		Assert.Same(ride.horseRide.transform, ps.transform.parent);
		Assert.Equal(20, ride.horseRide.transform.position.z);

		// After a frame, the parented player has followed the horse to z 25, and the minimap
		// camera has taken the free camera's x and z at height 0.
		ride.freecam.transform.position = new Vector3(7, 30, 9);
		ride.horseRide.transform.position = new Vector3(10, 0, 25);
		Host.Step(0.02f);
		Assert.Equal(25, ps.transform.position.z, 3);
		Assert.Equal(new Vector3(7, 0, 9).ToString(), gm.minimapCam.transform.position.ToString());
	}

	/// <summary>
	/// Walks at speed 5; repeat decides whether the route loops after the last waypoint.
	/// </summary>
	static RunCirclesNavMesh Walker(bool repeat, params Vector3[] points)
	{
		GameObject walker = new GameObject("Walker");
		walker.AddComponent<Rigidbody>();
		RunCirclesNavMesh route = walker.AddComponent<RunCirclesNavMesh>();
		route.nma = walker.AddComponent<NavMeshAgent>();
		route.aicc = walker.AddComponent<AICharacterControl>();
		route.speed = 5;
		route.repeatWaypoints = repeat;
		route.waypoint = System.Array.ConvertAll(points, p => new GameObject("Waypoint") { transform = { position = p } });
		return route;
	}

	static readonly Vector3[] square = { new Vector3(0, 0, 5), new Vector3(5, 0, 5), new Vector3(5, 0, 0) };

	[Fact]
	public void APatrolWalksItsWaypointsInOrderAndLoops()
	{
		RunCirclesNavMesh route = Walker(true, square);
		List<int> visited = new List<int> { 0 };
		// 600 frames of 0.02 seconds give 12 seconds of walking; only changes of index are
		// recorded.
		for (int frame = 0; frame < 600; frame++)
		{
			Host.Step(0.02f);
			if (route.currentWaypoint != visited[visited.Count - 1])
				visited.Add(route.currentWaypoint);
		}
		Assert.Equal(new[] { 0, 1, 2, 0, 1, 2 }, visited.GetRange(0, 6));
		// At the end, the AI controller's target is the current waypoint's transform.
		Assert.Same(route.waypoint[route.currentWaypoint].transform, route.aicc.target);
	}

	[Fact]
	public void APatrolEndsStopsOrIsRemovedAsSet()
	{
		RunCirclesNavMesh oneWay = Walker(false, square);
		RunCirclesNavMesh stopper = Walker(false, square);
		// Stopping at point 2, the last of the three, ends where the one-way route ends, and both
		// walkers are disabled there.
		stopper.isStop(true);
		stopper.SetStopPoint(2);
		RunCirclesNavMesh vanishing = Walker(true, square);
		Host.Step(0.02f);
		// Set after the first frame, destroy removes the looping walker within the 12 seconds.
		vanishing.destroy = true;
		Host.Run(12);

		Assert.False(oneWay.enabled);
		// A finished one-way route also clears the target and makes the body kinematic.
		Assert.Null(oneWay.aicc.target);
		Assert.True(oneWay.GetComponent<Rigidbody>().isKinematic);
		Assert.Equal(0, Vector3.Distance(square[2], oneWay.transform.position), 3);
		Assert.False(stopper.enabled);
		Assert.Equal(0, Vector3.Distance(square[2], stopper.transform.position), 3);
		Assert.True(vanishing == null);
	}

	[Fact]
	public void ACousinEnteringTheZoneIsTurnedAndSpared()
	{
		Rotate_Axis zone = Thing("Zone", "Untagged", new Vector3(0, 0, 0), true).AddComponent<Rotate_Axis>();
		zone.y = 90;
		// The zone turns an NPC that enters it to 90 degrees; the stranger placed inside from the
		// start keeps its heading of 0.
		zone.changeRotation = zone.isNPCAlone = true;
		GameObject cousin = Thing("Cousin_Ali", "NPC", new Vector3(0, 0, 5));
		cousin.AddComponent<Rigidbody>();
		cousin.AddComponent<HealthManager>().health = 10;
		NPCScript npc = cousin.AddComponent<NPCScript>();
		GameObject stranger = Thing("Stranger", "NPC", new Vector3(0, 0, 0.5f));
		stranger.AddComponent<Rigidbody>();
		Host.Step(0.02f);
		Assert.Equal(0, stranger.transform.localEulerAngles.y);

		cousin.transform.position = new Vector3(0, 0, 0.5f);
		Host.Step(0.02f);
		Assert.Equal(90, cousin.transform.localEulerAngles.y, 3);
		Assert.True(cousin.GetComponent<Rigidbody>().isKinematic);
		// A hit of 10 on the turned NPC with 10 health does not fail the level.
		npc.GetHit(10, true);
		Assert.False(gm.uicontroller.levelFailPanel.activeSelf);
	}

	[Fact]
	public void TheFollowCameraEndsBehindItsTargetLookingAtIt()
	{
		SmoothFollow follow = new GameObject("Camera").AddComponent<SmoothFollow>();
		follow.transform.position = new Vector3(0, 5, 0);
		follow.target = new GameObject("Target").transform;
		follow.target.position = new Vector3(3, 0, 4);
		Host.Step(0.02f);
		// Target (3, 0, 4) leaves the camera at (3, 5, -6) after one frame: 10 units behind along
		// z and 5 above, facing the target.
		Assert.Equal(new Vector3(3, 5, -6).ToString(), follow.transform.position.ToString());
		Assert.Equal((follow.target.position - follow.transform.position).normalized.ToString(), follow.transform.forward.ToString());
	}
}
