/*
 * Drives the helicopter example scene through xunit facts. The constructor builds a fresh scene
 * for each test, optionally with an argument such as a platform name. Tests advance Host frames
 * and give input through key presses, touch messages sent to MUI buttons and clicks on drawn GUI
 * text. They then assert on BBHelicopterScript fields, scene objects found by name, and Host.Log
 * or Host.Drawn entries. Parallel runs are disabled for the assembly because every test looks
 * objects up with the global GameObject.Find. The helpers share heli and fly, and scene() replaces
 * both.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// the jobs of ../shared/JOBS.md in the example's scene, run by frames, keys, touches and clicks
public class JobTests
{
	GameObject heli;
	BBHelicopterScript fly;

	public JobTests() => scene();
	/// <summary>
	/// Rebuilds the scene and reassigns heli and fly, so calling it partway through a test makes
	/// every later helper act on the new helicopter.
	/// </summary>
	void scene(params string[] args)
	{
		heli = HelicopterScene.build(args);
		fly = heli.GetComponent<BBHelicopterScript>();
	}
	static void run(int frames) => Host.Frame(frames);
	/// <summary>
	/// The key is held for the given number of frames, released, and then one more frame runs so
	/// the release is seen before the next assertion; key("h") therefore costs two frames.
	/// </summary>
	static void key(string name, int frames = 1)
	{
		Host.Press(name);
		run(frames);
		Host.Release(name);
		run(1);
	}
	/// <summary>
	/// Sends OnMouseDown or OnMouseUp the way getMUIEvents expects. That sets the button's isOVER
	/// fields, and on down it also messages the button's target.
	/// </summary>
	static void touch(string name, bool down = true) => find(name).SendMessage(down ? "OnMouseDown" : "OnMouseUp");
	static void click(string text)
	{
		// Clicks the horizontal centre of the first drawn item whose text matches exactly, one
		// unit below its top edge; First throws if no such text was drawn.
		var r = Host.Drawn.First(d => d.text == text).rect;
		Host.Click(r.x + r.width / 2, r.y + 1);
		run(1);
	}
	static GameObject find(string name) => GameObject.Find(name);
	static bool drawn(string text) => Host.Drawn.Any(d => d.text == text);
	static string info => find("textMessageInfo").GetComponent<TextMesh>().text;
	float height => heli.transform.position.y;
	/// <summary>
	/// After 500 idle frames and W held for 300 frames, the helicopter is above height 2.5, as
	/// PowerClimbsAndSettlesToHover checks.
	/// </summary>
	void takeOff()
	{
		run(500);
		key("w", 300);
	}
	/// <summary>
	/// Teleports to (0, y, 0) with a downward speed; a small y sets altitude, while y 4 at speed 8
	/// forces a crash.
	/// </summary>
	void drop(float y, float speed, int frames)
	{
		heli.transform.position = new Vector3(0, y, 0);
		fly.rigidbody.velocity = new Vector3(0, -speed, 0);
		run(frames);
	}
	/// <summary>
	/// Adds up every ApplyDamage message, so a test can read the total damage sent to the object.
	/// </summary>
	class Damage : MonoBehaviour
	{
		public float taken;
		void ApplyDamage(float damage) => taken += damage;
	}

	[Fact]
	public void PowerClimbsAndSettlesToHover()
	{
		run(500);
		var rotor = fly.main_Rotor_GameObject.transform.rotation;
		Host.Press("w");
		run(300);
		var power = fly.aerodynamicForce;
		Assert.True(power > 0.57f && height > 2.5f);
		Assert.Equal(power, heli.audio.pitch, 2);
		Assert.NotEqual(rotor, fly.main_Rotor_GameObject.transform.rotation);
		Host.Release("w");
		key("s", 100);
		Assert.True(fly.aerodynamicForce < power - 0.02f);
		run(2000);
		// After release, power settles to 1200 × 9.81 / 22241.107 ≈ 0.529, checked to two
		// decimals.
		Assert.Equal(1200 * 9.81f / 22241.107f, fly.aerodynamicForce, 2);
	}

	[Fact]
	public void DirectionKeysGoIntoTorqueAndTailRotor()
	{
		Host.Press("up");
		Host.Press("right");
		Host.Press("d");
		run(2);
		Assert.Equal((1f, 1f, 1f), (fly.v, fly.h_2, fly.h));
		var torque = fly.rigidbody.torque;
		Assert.True(torque.x > 0 && torque.z < 0);
		key("d");
		Assert.True(fly.rigidbody.torque.y < torque.y);
	}

	[Fact]
	public void AltitudeAndAlarmBand()
	{
		var alarm = find("_alarm").audio;
		run(10);
		Assert.Equal(0.1f, fly.altitude, 3);
		drop(11, 0, 1);
		Assert.Equal(10, fly.altitude, 0);
		Assert.False(alarm.isPlaying);
		// The alarm stays silent at altitude 10 but plays once the helicopter is dropped to y 2.5.
		drop(2.5f, 0, 1);
		Assert.True(alarm.isPlaying);
	}

	[Fact]
	public void FuelBurnsAlertsAndStopsTheEngine()
	{
		run(500);
		fly.fuel -= 90;
		run(1);
		Assert.StartsWith("FUEL Alert: 9.8", info);
		Assert.True(find("_alarm").audio.isPlaying);
		var power = fly.aerodynamicForce;
		fly.fuel = 0;
		run(50);
		Assert.True(fly.aerodynamicForce < power - 0.04f);
	}

	[Fact]
	public void CeilingPutsTheHelicopterBack()
	{
		drop(201, 0, 1);
		// Dropping to 201 puts the helicopter back to exactly 180.
		Assert.Equal(180, height);
	}

	[Fact]
	public void KeepAltitudeFreezesAndLetsGo()
	{
		takeOff();
		var light = find("lightRedGreen").GetComponent<MeshRenderer>();
		key("z");
		var y = height;
		run(100);
		// While keep altitude is on, the height doesn't change over 100 frames and the light uses
		// material 1. Touching MUI_keepQuote frees the constraints again and switches the light to
		// material 0.
		Assert.Equal(y, height);
		Assert.Same(fly._greenRedMAT[1], light.sharedMaterial);
		touch("MUI_keepQuote");
		run(1);
		Assert.Equal(RigidbodyConstraints.None, fly.rigidbody.constraints);
		Assert.Same(fly._greenRedMAT[0], light.sharedMaterial);
		key("z");
		key("s", 300);
		Assert.Equal(RigidbodyConstraints.None, fly.rigidbody.constraints);
	}

	[Fact]
	public void StoppedEngineDrivesThePowerDownUntilL()
	{
		fly.atStartEngineIsStoped = true;
		run(300);
		Assert.Equal(0, fly.aerodynamicForce);
		key("l");
		run(300);
		var power = fly.aerodynamicForce;
		key("l");
		run(100);
		Assert.True(power > 0.4f && fly.aerodynamicForce < power - 0.09f);
	}

	[Fact]
	public void HShowsAndHidesTheCameraBelow()
	{
		run(1);
		Assert.Null(find("Camera_below"));
		key("h");
		Assert.NotNull(find("Camera_below"));
		key("h");
		Assert.Null(find("Camera_below"));
	}

	[Fact]
	public void CamerasCycleAndAimOnTheFourth()
	{
		key("c");
		// The camera cycle takes four steps. One c press removes SharedCameraFollow. The touch and
		// a second c reach Camera_AIM with a texture drawn. A third c brings the follow camera
		// back.
		Assert.Null(find("SharedCameraFollow"));
		touch("MUI_changeCamera");
		key("c");
		Assert.NotNull(find("Camera_AIM"));
		Assert.Contains(Host.Drawn, d => d.kind == "Texture");
		key("c");
		Assert.NotNull(find("SharedCameraFollow"));
		Assert.DoesNotContain(Host.Drawn, d => d.kind == "Texture");
	}

	[Fact]
	public void FollowCameraFollowsSmoothly()
	{
		var cam = find("SharedCameraFollow").transform;
		var start = cam.position;
		run(1);
		Assert.InRange((cam.position - start).magnitude, 0.01f, 0.5f);
		takeOff();
		run(500);
		// NewSmoothFollow aims at target.position − forward × 10 + up × 5, which is heli + (0, 5,
		// −10) when the helicopter faces +z. Each frame closes damping × deltaTime of the gap, so
		// the first frame moves only 0.01 to 0.5.
		Assert.InRange((cam.position - heli.transform.position - new Vector3(0, 5, -10)).magnitude, 0, 0.5f);
		Assert.InRange(Vector3.Angle(cam.forward, heli.transform.position - cam.position), 0, 1);
	}

	[Fact]
	public void MissilesOneAtATimeOnlyWhenFlying()
	{
		key("space");
		takeOff();
		key("space");
		Assert.Null(find("missile(Clone)"));
		touch("MUI_Shoot");
		touch("MUI_Shoot", false);
		run(20);
		Assert.Single(Host.Log, "PlayOneShot helicopter");
		// A missile spawns at x −1, 0 or 1. A second shot only sounds after another 21 frames.
		Assert.Contains(find("missile(Clone)").transform.position.x, new[] { -1f, 0f, 1f });
		touch("MUI_Shoot");
		run(21);
		Assert.Equal(2, Host.Log.Count(l => l == "PlayOneShot helicopter"));
	}

	[Fact]
	public void MachineGunHitsAndDestroysTheDestructible()
	{
		var damage = find("target").AddComponent<Damage>();
		takeOff();
		Host.Press("b");
		run(1);
		Assert.True(find("gun_Emitter").particleEmitter.emit);
		Assert.Contains("Play gun_Emitter", Host.Log);
		// One frame of B sends 5 damage, and that also destroys the target because it is tagged
		// destructible.
		Assert.Equal(5, damage.taken);
		foreach (var name in new[] { "impact(Clone)", "smoke(Clone)", "bigExplosion(Clone)" })
			Assert.NotNull(find(name));
		Assert.Null(find("target"));
	}

	[Fact]
	public void GunFiresAtItsDelayAndDestroysOnlyDestructibles()
	{
		takeOff();
		var target = find("target");
		target.tag = "Untagged";
		var damage = target.AddComponent<Damage>();
		touch("MUI_Shoot");
		run(50);
		// Fifty frames of shooting send 45 damage, nine hits of 5, yet the untagged target
		// survives.
		Assert.Equal(45, damage.taken);
		Assert.NotNull(find("target"));
	}

	[Fact]
	public void TakeOffAndLandingAllowAndStopWeapons()
	{
		var damage = find("target").AddComponent<Damage>();
		key("b");
		Assert.Equal("Flying : False", info);
		takeOff();
		Assert.Equal("Flying : True", info);
		key("b");
		run(1000);
		// A slow drop to 1.55 lands without a crash and sets Flying false. After that, B adds
		// nothing, so the damage stays at 5.
		drop(1.55f, 0.5f, 20);
		Assert.Equal("Flying : False", info);
		key("b");
		Assert.Equal(5, damage.taken);
		Assert.Null(find("explosion(Clone)"));
	}

	[Fact]
	public void CrashExplodesAndDestroysTheHelicopter()
	{
		key("c");
		drop(4, 8, 30);
		Assert.NotNull(find("explosion(Clone)"));
		Assert.NotNull(find("explosionSound(Clone)"));
		Assert.NotNull(find("SharedCameraFollow"));
		Assert.Null(find("Camera_2"));
		// The helicopter is gone 250 frames after the crash, and the level reloads only after
		// NewSmoothFollow's 5-second wait.
		run(250);
		Assert.Null(find("helicopter"));
	}

	[Fact]
	public void SoftTouchOrMissileDoesNotCrash()
	{
		run(10);
		// Tagging the platform "missile" turns the same hard drop into a non-crash.
		find("platform").tag = "missile";
		drop(4, 8, 300);
		Assert.Null(find("explosion(Clone)"));
		Assert.NotNull(find("helicopter"));
	}

	[Fact]
	public void AfterCrashMuiHidesCameraResetsAndLevelReloads()
	{
		var cam = find("SharedCameraFollow").transform;
		var start = cam.position;
		drop(4, 8, 70);
		Assert.Null(find("MUICompleto"));
		Assert.Equal(start, cam.position);
		Assert.DoesNotContain("LoadLevel 0", Host.Log);
		run(200);
		Assert.Contains("LoadLevel 0", Host.Log);
	}

	[Fact]
	public void MobileButtonsDrivePowerAndSideways()
	{
		scene("Android");
		run(500);
		Host.Press("w");
		touch("MUI_MoveForwardNOF");
		touch("MUI_MoveRight");
		run(300);
		// The buttons give v_2 0.25 and h_2 1/3. Back and left give the negatives, because
		// getMUIEvents negates over for MUI_MoveBack and MUI_MoveLeftNOF.
		Assert.Equal((0.25f, 1 / 3f, "Flying : True"), (fly.v_2, fly.h_2, info));
		touch("MUI_MoveForwardNOF", false);
		touch("MUI_MoveRight", false);
		touch("MUI_MoveBack");
		touch("MUI_MoveLeftNOF");
		run(1);
		Assert.Equal((-0.25f, -1 / 3f), (fly.v_2, fly.h_2));
		scene();
		// Setting useMUIonEditor lets the buttons work on the default platform too.
		fly.useMUIonEditor = true;
		touch("MUI_MoveForwardNOF");
		run(1);
		Assert.Equal(0.25f, fly.v_2);
	}

	[Fact]
	public void MobilePlatformIgnoresMovesUntilFlyingAndHidesTheCommandList()
	{
		scene("IPhonePlayer");
		fly.v = fly.h = 1;
		run(1);
		// On iPhone, v and h are cleared to 0 while the helicopter is not flying.
		Assert.Equal((0f, 0f), (fly.v, fly.h));
		key("k");
		click("Show Command List");
		Assert.False(drawn("KEY - W - Power UP"));
	}

	[Fact]
	public void RestartButtonReloadsTheLevel()
	{
		run(1);
		click("Restart");
		Assert.Contains("LoadLevel 0", Host.Log);
	}

	[Fact]
	public void MenuSetsQualityTogglesMobileShowsCommandsAndGoesToMainMenu()
	{
		run(1);
		Assert.False(drawn("Quality Level 0"));
		key("k");
		click("Quality Level 2");
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		click("Toggle Mobile Commands");
		Assert.Null(find("MUICompleto"));
		click("Show Command List");
		Assert.True(drawn("KEY - W - Power UP"));
		click("Main Menu");
		Assert.Contains("LoadLevel startScene", Host.Log);
	}

	[Fact]
	public void TiltSliderSetsTheFactor()
	{
		scene("tilt");
		run(1);
		click("1");
		Assert.True(drawn("tilt factor value : 1.25"));
		// Clicking "1" makes the tilt factor 1.25 on MUI_MoveForward.
		Assert.Equal(1.25f, find("MUI_MoveForward").GetComponent<getMUIEvents>().accelerationDeviceInclinationVerticalFactor);
	}

	[Fact]
	public void JTakesNumberedScreenshots()
	{
		key("j");
		key("j");
		// Two J presses: the second capture is named with _1_1.
		Assert.Equal("CaptureScreenshot Screenshot_level_1_1.png", Host.Log.Last());
	}

	[Fact]
	public void EscapeQuits()
	{
		key("escape");
		Assert.Contains("Quit", Host.Log);
	}

	[Fact]
	public void TheTwoDGame()
	{
		scene("2d");
		Host.Press("right");
		Host.Press("d");
		key("c");
		// In 2D, the sideways inputs stay 0 and C creates no Camera_2.
		Assert.Equal((0f, 0f), (fly.h_2, fly.h));
		Assert.Null(find("Camera_2"));
		takeOff();
		key("z");
		Assert.Equal(RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionY, fly.rigidbody.constraints);
		key("z");
		drop(51, 0, 1);
		// In 2D, the ceiling is 50 instead of 180.
		Assert.Equal(50, height);
		drop(4, 8, 300);
		Assert.Contains("LoadLevel 0", Host.Log);
	}
}
