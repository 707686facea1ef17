// The host's part: builds the scene that BB Helicopter's scripts look up (art is blank)
// and feeds it frames, keys, touches and clicks read from standard input.
using System;
using System.Linq;
using UnityEngine;

public static class HelicopterScene
{
	// args: a platform (Android, IPhonePlayer, BB10Player, WP8Player), 2d (the 2D game), tilt (the tilt slider)
	public static GameObject build(params string[] args)
	{
		// Reset empties the scene list, keys, coroutines, log, stored floats and time. It comes
		// first because each new GameObject adds itself to that scene list, so a second build
		// would otherwise run beside the first one's objects.
		Host.Reset();
		Application.platform = RuntimePlatform.WindowsEditor;
		// The platform stays WindowsEditor unless an argument parses as a platform name, and the
		// last match wins. Words like 2d or tilt fail to parse and are skipped.
		foreach (var a in args)
			if (Enum.TryParse(a, out RuntimePlatform p))
				Application.platform = p;
		// Worked numbers: the helicopter's box, 1 high at y 1.5, spans y 1 to 2. The platform's
		// box, 1 high at y 0.5, spans 0 to 1. The helicopter therefore starts resting on the
		// platform, and the strict overlap test doesn't count that touch as a hit.
		var heli = obj("helicopter", null, 0, 1.5f, 0);
		var body = heli.AddComponent<Rigidbody>();
		body.mass = 1200;
		body.drag = 0.5f;
		heli.AddComponent<AudioSource>();
		heli.AddComponent<BoxCollider>().size = new Vector3(2, 1, 4);
		var fly = heli.AddComponent<BBHelicopterScript>();
		var cams = heli.AddComponent<BBCamerasControl>();
		heli.AddComponent<BBCommandInfo>().activateTiltSliderCheck = args.Contains("tilt");
		heli.AddComponent<BBGetScreenShoot>();
		var damage = heli.AddComponent<BBHeliDamageControl>();
		var gun = heli.AddComponent<BBHeliWeapons>();
		var launcher = heli.AddComponent<BBHeliMissileLauncer>();
		fly.is2DGame = cams.is2DGame = args.Contains("2d");
		fly.main_Rotor_GameObject = obj("main_Rotor", heli, 0, 0.8f);
		fly.tail_Rotor_GameObject = obj("tail_Rotor", heli, 0, 0.5f, -3);
		fly._greenRedMAT = new[] { new Material(), new Material() };
		obj("altitudeSensor", heli, 0, -0.4f);
		add<MeshRenderer>("lightRedGreen", heli);
		add<TextMesh>("textMessageInfo", heli, 0, 3);
		add<AudioSource>("_alarm");
		// Prefab objects are taken out of the scene list, so they don't run, collide or get found
		// until Instantiate copies them in.
		launcher.missile = Host.Prefab("missile");
		launcher.missileSound = new AudioClip();
		launcher.missileLaunchPoint_1 = obj("missileLaunchPoint_1", heli, -1, -0.5f, 1);
		launcher.missileLaunchPoint_2 = obj("missileLaunchPoint_2", heli, 1, -0.5f, 1);
		launcher.missileLaunchPoint_3 = obj("missileLaunchPoint_3", heli, 0, -0.5f, 1);
		launcher.isLaucherActive = gun.isMachineGunActive = true;
		gun.gun_Emitter_Object = add<AudioSource>("gun_Emitter", heli, 0, -0.3f, 2.5f).gameObject;
		gun.gun_Emitter_Object.AddComponent<ParticleEmitter>();
		gun.weapon_Fire_Delay = 0.1f;
		gun.bullet_Impact_Prefab = Host.Prefab("impact");
		gun.smoke = Host.Prefab("smoke");
		gun.bigExplosion = Host.Prefab("bigExplosion");
		gun._aimTEX = new Texture2D();
		damage.selfExplosion = Host.Prefab("explosion");
		damage.explSound = Host.Prefab("explosionSound");
		// cameras: the follow camera and three more, the 2D one, the one under the helicopter
		cams.Cameras = new[] { "SharedCameraFollow", "Camera_2", "Camera_3", "Camera_AIM" }.Select(c => add<Camera>(c, null, 0, 6, -12).gameObject).ToArray();
		cams.totCameras = 4;
		cams.Cameras[0].AddComponent<NewSmoothFollow>();
		// Only the first camera starts active, and GameObject.Find skips inactive objects, so the
		// run report lists only active cameras.
		foreach (var c in cams.Cameras.Skip(1))
			c.SetActive(false);
		add<NewSmoothFollow>("camera2D", null, 0, 10, -40).gameObject.AddComponent<Camera>();
		add<Camera>("Camera_below", heli, 0, -1);
		// mobile user interface: the move buttons and those that start the helicopter's MUI_ functions
		var mui = obj("MUICompleto");
		obj("MUI_Panel", mui);
		foreach (var name in new[] { "MUI_MoveForward", "MUI_MoveForwardNOF", "MUI_MoveBack", "MUI_MoveLeftNOF", "MUI_MoveRight", "MUI_Shoot", "MUI_keepQuote", "MUI_changeCamera" })
		{
			// Buttons whose names start with MUI_Move only set touch hooks. Every other button
			// gets the helicopter as its target and its own name as the message, so touching
			// MUI_Shoot sends MUI_Shoot to the helicopter.
			var button = add<getMUIEvents>(name, mui);
			if (!name.StartsWith("MUI_Move"))
			{
				button.target = heli;
				button.functionName = name;
			}
		}
		// the ground, the landing platform under the helicopter, a target ahead
		add<BoxCollider>("ground", null, 0, -0.5f).size = new Vector3(1000, 1, 1000);
		add<BBPlatformCheck>("platform", null, 0, 0.5f).gameObject.AddComponent<BoxCollider>().size = new Vector3(6, 1, 6);
		var target = add<BoxCollider>("target", null, 0, 5, 30);
		target.size = new Vector3(4, 10, 4);
		target.gameObject.tag = "destructible";
		return heli;
	}

	/// <summary>
	/// The parent is attached before localPosition is set, so x, y and z are offsets from the
	/// parent, or world coordinates when there is no parent.
	/// </summary>
	static GameObject obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		var g = new GameObject(name);
		if (parent != null)
			g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static T add<T>(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) where T : Component, new() => obj(name, parent, x, y, z).AddComponent<T>();

	static void Main(string[] args)
	{
		var heli = build(args);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// The two padding dots make w[1] and w[2] exist for short lines. An empty line becomes
			// [".", "."] and falls through to the help text.
			var w = (line + " . .").Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// A pressed key stays held until it is released, but its key-down flag is cleared at
			// the end of the next frame. Clicks likewise wait for the next frame's OnGUI, where
			// the first control drawn under the point takes them. Touches send OnMouseDown or
			// OnMouseUp at once.
			if (w[0] == "press") Host.Press(w[1]);
			else if (w[0] == "release") Host.Release(w[1]);
			else if (w[0] == "touch") GameObject.Find(w[1])?.SendMessage("OnMouseDown");
			else if (w[0] == "untouch") GameObject.Find(w[1])?.SendMessage("OnMouseUp");
			else if (w[0] == "click") Host.Click(float.Parse(w[1]), float.Parse(w[2]));
			else if (w[0] == "screen") Host.Drawn.ForEach(d => Console.WriteLine($"{d.kind} '{d.text}' at {d.rect}"));
			else if (w[0] == "run")
			{
				// This runs N frames of 0.02 s each, and the status line is read only after all of
				// them.
				Host.Frame(int.Parse(w[1]));
				var fly = heli.GetComponent<BBHelicopterScript>();
				var cameras = new[] { "SharedCameraFollow", "Camera_2", "Camera_3", "Camera_AIM", "camera2D", "Camera_below" }.Where(c => GameObject.Find(c) != null);
				Console.WriteLine($"t={Time.time:0.00} height={heli.transform.position.y:0.00} altitude={fly.altitude:0.00} speed={fly.speed:0.0} power={fly.aerodynamicForce:0.000} fuel={fly.fuel:0.00}"
					+ $" info='{GameObject.Find("textMessageInfo")?.GetComponent<TextMesh>().text}' alarm={(GameObject.Find("_alarm").audio.isPlaying ? "on" : "off")} camera={string.Join(",", cameras)}");
				// The log holds everything since the last run, including messages from touch
				// commands. An exact "Quit" entry ends the program after printing, otherwise the
				// log is cleared.
				Host.Log.ForEach(l => Console.WriteLine("  " + l));
				if (Host.Log.Contains("Quit"))
					return;
				Host.Log.Clear();
			}
			else Console.WriteLine("commands: press KEY, release KEY, run N, touch NAME, untouch NAME, click X Y, screen");
		}
	}
}
