// Does the editor's part: builds the "Terrain" scene, feeds the typed input to the frame loop and
// prints what the game shows after each line.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {
	/// <summary>
	/// Terrain reassigns these each time the scene is built, so after a reload they name the new
	/// objects; Run and the tests read the scene through them.
	/// </summary>
	public static GameObject beetle, ball, rock, bird, cam, effect;
	public static Text bar;
	public static Image canEat, fade;
	public static Material grass;

	public static void Main() {
		// This must come before LoadLevel, which looks the builder up by this name in Builders.
		SceneManager.Builders["Terrain"] = Terrain;
		Application.LoadLevel("Terrain");
		string line;
		while ((line = Console.ReadLine()) != null) {
			// Blank lines are skipped because Run reads words[0], which an empty split lacks.
			if (line.Trim() != "") Console.WriteLine(Run(line));
		}
	}

	// The scene as the editor holds it, each script on its object with its fields set by name.
	public static void Terrain() {
		// Make places each object at (0, y, z): the beetle at the origin and the ball at z 0.8, so
		// the beetle starts 0.8 from the ball's centre, within m_Reach 1 but outside the ball's
		// radius of 0.5.
		beetle = Make("Beetle");
		ball = Make("Home", 0, 0.8f);
		rock = Make("Rock", 1, -1);
		rock.AddComponent<SphereCollider>();
		bird = Make("Bird", 20);
		cam = Make("Camera");
		GameObject sprite = Make("BirdSprite");
		fade = Make("Fader").AddComponent<Image>();
		bar = Make("HungerBar").AddComponent<Text>();
		canEat = Make("CanEat").AddComponent<Image>();
		effect = Make("Effect");
		grass = new Material();

		Beetle player = Add<Beetle>(beetle, "m_Speed", 1f, "m_Reach", 1f, "m_Fader", Add<Fader>(fade.gameObject, "m_FadeTime", 2f, "m_FadeLimit", 1f));
		// 156.25 is (1 / 0.2)³ × 1.25 for the starting scale 1, which is the mass the tests expect
		// for a ball of that size.
		Set(ball.AddComponent<Rigidbody>(), "mass", 156.25f, "drag", 3f);
		ball.AddComponent<SphereCollider>();
		// m_Home is set after Beetle is added because Home needs the Beetle first; no script runs
		// until the first frame, so m_Home is in place before Update reads it.
		player.m_Home = Add<Home>(ball, "m_Beetle", player, "m_ReduceByFrictionFactor", 0.05f, "m_minSize", 0.5f, "m_BuildFactor", 0.1f);
		CameraScript camera = Add<CameraScript>(cam, "BeetleTransform", beetle.transform, "BaseOffset", new Vector3(0, 0, -4),
			"RotationSpeed", new Vector2(2, 2), "timeToHunt", 30f, "birdSprite", sprite, "MinAngleY", 10f, "MaxAngleY", 80f);
		// The Bird takes the camera and the camera takes the Bird, so one side can only be filled
		// after both exist.
		Set(camera, "birdHunter", Add<Bird>(bird, "baseOffset", new Vector3(0, 3, 0), "baseSpeed", 20f, "huntDuration", 12f, "diveCount", 4,
			"beetle", player, "audioSourceSing", bird.AddComponent<AudioSource>(), "audioSourceWing", bird.AddComponent<AudioSource>(), "cameraScript", camera));
		Add<HungerController>(Make("Hunger"), "m_MaxHungerLevel", 10, "m_GetHungryTime", 10f, "m_CanEatDistance", 1f, "m_HungerBar", bar, "m_CanEatIndicator", canEat);
		Add<Game>(Make("Game"));
		Add<EffectHolder>(effect, "target", ball, "offset", new Vector3(0, 1, 0));
		Add<grass_deform>(Make("Grass"), "mat", grass, "player", beetle.transform, "home", ball.transform);
	}

	static GameObject Make(string name, float y = 0, float z = 0) {
		GameObject o = new GameObject(name);
		o.transform.position = new Vector3(0, y, z);
		return o;
	}

	static T Add<T>(GameObject o, params object[] fields) where T : Component, new() => Set(o.AddComponent<T>(), fields);

	/// <summary>
	/// Fields come as name/value pairs looked up on T, public or not; a name that T lacks makes
	/// GetField return null, and SetValue then throws.
	/// </summary>
	static T Set<T>(T component, params object[] fields) {
		for (int i = 0; i < fields.Length; i += 2) {
			typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
		}
		return component;
	}

	// One typed line: seconds, then what is held during them; held buttons are let go on one more frame.
	public static string Run(string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// After the reload one frame runs: "0" seconds rounds to zero frames, and Math.Max raises
		// that to one.
		if (words[0] == "PlayAgain") {
			UnityEngine.Object.FindObjectOfType<Game>().PlayAgain();
			words = new[] { "0" };
		}
		foreach (string word in words.Skip(1)) {
			string[] axis = word.Split('=');
			// "MouseX=9" sets the axis "Mouse X" to 9; axes hold for every frame of this line and
			// are cleared after it.
			if (axis.Length > 1) Engine.Axes[axis[0].Replace("Mouse", "Mouse ")] = float.Parse(axis[1]);
			else Engine.Held.Add(word);
		}
		// Seconds become frames of 0.02 s: "1" gives 50 and "0.02" gives 1.
		for (int frames = Math.Max(1, (int)Math.Round(float.Parse(words[0]) / 0.02f)); frames > 0; frames--) Engine.Frame(0.02f);
		Engine.Axes.Clear();
		// The extra frame runs with no axes and no buttons, so GetButtonUp sees each button let
		// go; "0.02 Build" holds Build for one frame and fires its release on the next.
		if (Engine.Held.Count > 0) {
			Engine.Held.Clear();
			Engine.Frame(0.02f);
		}
		Bird hunter = bird.GetComponent<Bird>();
		return $"beetle {beetle.transform.position} shown {beetle.activeSelf} inside {beetle.GetComponent<Beetle>().IsInsideHome()}"
			+ $" | ball {ball.transform.position} scale {ball.transform.localScale.x:F2} mass {ball.GetComponent<Rigidbody>().mass:F2}"
			+ $" | hunger {bar.text} canEat {canEat.gameObject.activeSelf} | bird {bird.transform.position} hunt {hunter.huntTime:F2}"
			+ $" | camera {cam.transform.position} | fade {fade.color.a:F2} | effect {effect.transform.position}"
			+ $" | grass {grass.Vectors["Player_Position"]} {grass.Vectors["Home_Position"]}";
	}
}
