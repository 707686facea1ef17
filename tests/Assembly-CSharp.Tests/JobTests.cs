using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// each job of ../shared/JOBS.md through the example's scene, run by frames, keys, touches and clicks
public class JobTests
{
	GameObject heli;
	BBHelicopterScript fly;

	public JobTests() { scene(); }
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
	float height => heli.transform.position.y;

	[Fact]
	public void PowerClimbsAndSettlesToHover()
	{
		run(500);
		var hover = 1200 * 9.81f / 22241.107f;
		var rotor = fly.main_Rotor_GameObject.transform.rotation;
		Host.Press("w");
		run(300);
		Assert.True(fly.aerodynamicForce > hover + 0.04f);
		Assert.Equal(fly.aerodynamicForce, heli.audio.pitch, 2);
		Assert.NotEqual(rotor, fly.main_Rotor_GameObject.transform.rotation);
		Assert.True(height > 2.5f);
		var power = fly.aerodynamicForce;
		Host.Release("w");
		key("s", 100);
		Assert.True(fly.aerodynamicForce < power - 0.02f);
		run(2000);
		Assert.Equal(hover, fly.aerodynamicForce, 2);
	}
}
