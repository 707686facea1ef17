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
	void scene(params string[] args)
	{
		heli = HelicopterScene.build(args);
		fly = heli.GetComponent<BBHelicopterScript>();
	}
	static void run(int frames) => Host.Frame(frames);
	static void key(string name, int frames = 1)
	{
		Host.Press(name);
		run(frames);
		Host.Release(name);
		run(1);
	}
	static void touch(string name, bool down = true) => find(name).SendMessage(down ? "OnMouseDown" : "OnMouseUp");
	static void click(string text)
	{
		var r = Host.Drawn.First(d => d.text == text).rect;
		Host.Click(r.x + r.width / 2, r.y + 1);
		run(1);
	}
	static GameObject find(string name) => GameObject.Find(name);
	static bool drawn(string text) => Host.Drawn.Any(d => d.text == text);
	static string info => find("textMessageInfo").GetComponent<TextMesh>().text;
	float height => heli.transform.position.y;
	void takeOff()
	{
		run(500);
		key("w", 300);
	}
	void drop(float y, float speed, int frames)
	{
		heli.transform.position = new Vector3(0, y, 0);
		fly.rigidbody.velocity = new Vector3(0, -speed, 0);
		run(frames);
	}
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
		Assert.Equal(1200 * 9.81f / 22241.107f, fly.aerodynamicForce, 2);
	}

	[Fact]
	public void KeepAltitudeFreezesAndLetsGo()
	{
		takeOff();
		var light = find("lightRedGreen").GetComponent<MeshRenderer>();
		key("z");
		var y = height;
		run(100);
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
	public void TakeOffAndLandingAllowAndStopWeapons()
	{
		var damage = find("target").AddComponent<Damage>();
		key("b");
		Assert.Equal("Flying : False", info);
		takeOff();
		Assert.Equal("Flying : True", info);
		key("b");
		run(1000);
		drop(1.55f, 0.5f, 20);
		Assert.Equal("Flying : False", info);
		key("b");
		Assert.Equal(5, damage.taken);
		Assert.Null(find("explosion(Clone)"));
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
}
