/*
 * Tests the menu, effect and tutorial scripts on hand-built objects. Each test fills the public
 * fields a script reads, steps the engine, then triggers keys, button handlers or timers and
 * checks active flags, time scale, text and the Host log. Zone and PointUI build the trigger
 * volume and the tutorial panel that the two trigger tests share.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Scene
{
	[Fact]
	public void EscapeOpensTheExitPanelNoClosesItAndYesQuits()
	{
		// Of two BackButtons, only the first survives a frame; the second is destroyed.
		BackButton back = new GameObject("BackButton").AddComponent<BackButton>();
		back.PanelBg = new GameObject("PanelBg");
		back.PanelBg.SetActive(false);
		GameObject window = Level.Child(back.PanelBg, "Window", false);
		back.PanelBg.AddComponent<EasyTween>().panel = window;
		BackButton second = new GameObject("BackButton").AddComponent<BackButton>();
		Host.Step(0.02f);
		Assert.True(second == null);

		// Escape logs an interstitial line, pauses time, and shows the panel together with its
		// window.
		Host.Press(KeyCode.Escape);
		Host.Step(0.02f);
		Assert.Contains(Host.Log, line => line.Contains("interstitial 7"));
		Assert.Equal(0, Time.timeScale);
		Assert.True(back.PanelBg.activeSelf && window.activeSelf);

		// No hides the window at once. Time stays paused for between 0.9 and 1.1 seconds before
		// returning to 1.
		back.Btn_No();
		Assert.False(window.activeSelf);
		Host.Run(0.9f);
		Assert.Equal(0, Time.timeScale);
		Host.Run(0.2f);
		Assert.Equal(1, Time.timeScale);

		// Yes requests an application quit, which Host records in its log.
		back.Btn_Yes();
		Assert.Contains("Application.Quit", Host.Log);
	}

	[Fact]
	public void EnableMeDestroysItsObjectAfterItsTimeUnlessDeactivated()
	{
		EnableMe timed = new GameObject("Smoke").AddComponent<EnableMe>();
		EnableMe stopped = new GameObject("Dust").AddComponent<EnableMe>();
		// Both objects are set to destroy themselves after one second; the one deactivated before
		// its time is up survives.
		timed.destroy = stopped.destroy = true;
		timed.time = stopped.time = 1;
		Host.Step(0.02f);
		stopped.gameObject.SetActive(false);
		Host.Run(0.9f);
		Assert.False(timed == null);
		Host.Run(0.2f);
		Assert.True(timed == null);
		Assert.False(stopped == null);
	}

	[Fact]
	public void TheLoadingSpinnerTurnsSpeedOver75DegreesAFrame()
	{
		RotateLoading spinner = new GameObject("Spinner").AddComponent<RotateLoading>();
		// At speed 150, each frame turns 150 / 75 = 2 degrees whatever the frame's length. Three
		// frames of 0.02, 0.05 and 0.01 seconds therefore end at 6 degrees, where a per-second
		// rate would give 12.
		spinner.speed = 150;
		Host.Step(0.02f);
		Host.Step(0.05f);
		Host.Step(0.01f);
		Assert.Equal(6, spinner.transform.localEulerAngles.z, 3);
	}

	[Fact]
	public void ThePurseSnatchPlaysBothAnimationsAndBleeds()
	{
		PurseAnim[] scenes = new PurseAnim[2];
		for (int i = 0; i < 2; i++)
		{
			scenes[i] = new GameObject("Victim").AddComponent<PurseAnim>();
			scenes[i].gameObject.AddComponent<Animator>();
			scenes[i].animator1 = "Snatch";
			scenes[i].animator = "Fall";
			scenes[i].bloodParticle = new GameObject("BloodParticle");
			scenes[i].BloodPNG = new GameObject("BloodPNG");
		}
		// Only the first victim has anim set, so only it plays the animations; it stands at (2, 0,
		// 3).
		scenes[0].anim = true;
		scenes[0].transform.position = new Vector3(2, 0, 3);
		Host.Run(0.2f);
		Assert.True(scenes[0].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Snatch"));

		// After 6 seconds the fall is playing. The blood particle spawns at (2.01, 1.37, 2.87),
		// which is offset from the victim, and the blood decal spawns at the victim's own
		// position.
		Host.Run(6);
		Assert.True(scenes[0].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Fall"));
		Assert.Equal(new Vector3(2.01f, 1.37f, 2.87f).ToString(), GameObject.Find("BloodParticle(Clone)").transform.position.ToString());
		Assert.Equal(new Vector3(2, 0, 3).ToString(), GameObject.Find("BloodPNG(Clone)").transform.position.ToString());
		Assert.False(scenes[1].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Snatch"));
	}

	[Fact]
	public void ATrainingDummyJoltsThenFallsOnceAtZeroHealth()
	{
		Training dummy = new GameObject("Dummy").AddComponent<Training>();
		dummy.hm = dummy.gameObject.AddComponent<HealthManager>();
		dummy.hm.health = 30;
		dummy.damage = 10;
		// Health 30 and damage 10 allow three hits: two jolts, then the fall.
		dummy.punching = dummy.sword = true;
		dummy.gameObject.AddComponent<TweenRotation>().enabled = false;
		int falls = 0;
		dummy.ThisObjecthit.AddListener(() => falls++);
		Host.Step(0.02f);

		dummy.Customhealth();
		// A hit moves the dummy 0.065 along z within a second, and it settles back to 0 within
		// about 2 more seconds.
		Host.Run(1);
		Assert.Equal(0.065f, dummy.transform.position.z, 3);
		dummy.Customhealth();
		Host.Run(2.1f);
		Assert.Equal(0, dummy.transform.position.z);
		Assert.Equal(0, falls);

		// The third hit reaches 0, fires ThisObjecthit once and turns the dummy. A second later
		// the dummy is inactive, and a further hit changes neither its health nor the count.
		dummy.Customhealth();
		Assert.Equal(0, dummy.hm.health);
		Assert.Equal(1, falls);
		Host.Step(0.1f);
		Assert.NotEqual(0, dummy.transform.eulerAngles.y);
		Host.Run(1);
		Assert.False(dummy.gameObject.activeSelf);
		dummy.Customhealth();
		Assert.Equal(0, dummy.hm.health);
		Assert.Equal(1, falls);
	}

	/// <summary>
	/// A trigger collider at (0, 0, 5); the tests move the player there to enter it and back to the
	/// origin to leave it.
	/// </summary>
	static GameObject Zone()
	{
		GameObject zone = new GameObject("Zone");
		zone.transform.position = new Vector3(0, 0, 5);
		zone.AddComponent<Collider>().isTrigger = true;
		return zone;
	}

	/// <summary>
	/// Builds an inactive panel with PointText and Next children.
	/// </summary>
	static GameObject PointUI(string[] lines, TriggerActionScript_Old typed)
	{
		GameObject ui = new GameObject("PointUI");
		GameObject text = Level.Child(ui, "PointText", true);
		text.AddComponent<Text>();
		Level.Child(ui, "Next", true);
		// Only the typing test gets AutoType, with a 0.1 second delay, and has its lines handed to
		// the script; the other test sets its own lines.
		if (typed != null)
		{
			text.AddComponent<AutoType>().timedelay = 0.1f;
			typed.PointUI = ui;
			typed.PointText = lines;
		}
		ui.SetActive(false);
		return ui;
	}

	[Fact]
	public void TriggerActionsToggleTheirObjectsAndTheTutorialLines()
	{
		PlayerScript ps = Level.Player(gm);
		GameObject zone = Zone();
		TriggerActionScript actions = zone.AddComponent<TriggerActionScript>();
		actions.gameManager = gm;
		actions.activatorTags.Add("Player");
		GameObject door = new GameObject("Door"), lamp = new GameObject("Lamp"), tip = new GameObject("Tip");
		lamp.SetActive(false);
		tip.AddComponent<EasyTween>().panel = Level.Child(tip, "Card", false);
		actions.triggerEnterActionObjects = new[] { door, lamp, tip };
		// Each action is applied to the object at the same index. On enter, the door is disabled
		// and the lamp and tip are enabled; on exit, the lamp is disabled again.
		actions.trtriggerEnterActionList = new[] { TriggerActionScript.Action.Disable, TriggerActionScript.Action.Enable, TriggerActionScript.Action.Enable };
		actions.triggerExitActionObjects = new[] { lamp };
		actions.trtriggerExitActionList = new[] { TriggerActionScript.Action.Disable };
		actions.PointUI = PointUI(null, null);
		actions.PointText = new[] { "Run", "Jump", "Hide" };
		Host.Step(0.02f);

		ps.transform.position = new Vector3(0, 0, 5);
		Host.Step(0.02f);
		Assert.False(door.activeSelf);
		Assert.True(lamp.activeSelf && tip.transform.FindChild("Card").gameObject.activeSelf);
		// Entering also sets the controller's time scale to 0.
		Assert.Equal(0, ps.vtdc.timeScale);
		ps.transform.position = new Vector3(0, 0, 0);
		Host.Step(0.02f);
		Assert.False(lamp.activeSelf);
		// With disableOnTriggerEnter set, the next entry deactivates the zone itself.
		actions.disableOnTriggerEnter = true;
		ps.transform.position = new Vector3(0, 0, 5);
		Host.Step(0.02f);
		Assert.False(zone.activeSelf);

		Text line = actions.PointUI.transform.FindChild("PointText").GetComponent<Text>();
		// Each call moves one line on and starts the UI controller's AudioSource. The first call
		// shows Jump; two more reach Hide and stay there, with Next hidden on the last line.
		actions.UpdatePointText();
		Assert.Equal("Jump", line.text);
		Assert.True(gm.uicontroller.GetComponent<AudioSource>().isPlaying);
		actions.UpdatePointText();
		actions.UpdatePointText();
		Assert.Equal("Hide", line.text);
		Assert.False(actions.PointUI.transform.FindChild("Next").gameObject.activeSelf);
	}

	[Fact]
	public void TriggerEventsFireAndTheTutorialLinesAreTyped()
	{
		PlayerScript ps = Level.Player(gm);
		GameObject zone = Zone();
		zone.AddComponent<AudioSource>().clip = Level.Clip(1);
		TriggerActionScript_Old events = zone.AddComponent<TriggerActionScript_Old>();
		events.activatorTags.Add("Player");
		GameObject ui = PointUI(new[] { "Hello", "World" }, events);
		events.TriggerEnter_Events.AddListener(() => ui.SetActive(true));
		events.TriggerExit_Events.AddListener(() => ui.SetActive(false));
		Text line = ui.transform.FindChild("PointText").GetComponent<Text>();
		Host.Step(0.02f);

		ps.transform.position = new Vector3(0, 0, 5);
		// A quarter second in, 2 to 4 letters of Hello are shown and the zone's clip is playing.
		// The whole word is shown by 0.75 seconds.
		Host.Run(0.25f);
		Assert.True(zone.GetComponent<AudioSource>().isPlaying);
		Assert.InRange(line.text.Length, 2, 4);
		Assert.StartsWith(line.text, "Hello");
		Host.Run(0.5f);
		Assert.Equal("Hello", line.text);

		// The next line starts typing after one frame, with Next hidden until it is done. At 0.1
		// seconds a letter, World would take 0.5 seconds, but after skipbutton it is complete
		// within 0.1.
		events.UpdatePointText();
		Host.Step(0.02f);
		Assert.Equal("W", line.text);
		Assert.False(ui.transform.FindChild("Next").gameObject.activeSelf);
		events.skipbutton();
		Host.Run(0.1f);
		Assert.Equal("World", line.text);

		// Leaving the zone fires the exit event, which hides the panel.
		ps.transform.position = new Vector3(0, 0, 0);
		Host.Step(0.02f);
		Assert.False(ui.activeSelf);
	}
}
