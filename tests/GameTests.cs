/*
 * Checks the game's behaviour by building the example's Terrain scene, driving it with Program.Run
 * lines or bare Engine.Frame calls, and reading the objects that Program's static fields point at.
 * The observed results are positions, the ball's scale and mass, the hunger text, the fade alpha
 * and the grass material's vectors. Some tests change script fields between runs to shorten timers
 * or limits before the next Run.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Program;

// Each test plays the example's Terrain scene anew; the engine's state is shared, so the tests stay in
// this one class, which xunit runs one at a time.
public class GameTests {
	/// <summary>
	/// xunit makes a new instance for each test, so this rebuild gives every test fresh objects;
	/// Time.time is not reset.
	/// </summary>
	public GameTests() {
		SceneManager.Builders["Terrain"] = Terrain;
		Application.LoadLevel("Terrain");
	}

	static T Find<T>() => UnityEngine.Object.FindObjectOfType<T>();
	static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
	static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f);
	static Transform Ball => ball.transform;
	static float Mass => ball.GetComponent<Rigidbody>().mass;

	[Fact]
	public void WalkMovesTheBeetleUntilItDies() {
		// 50 frames at speed 1 move the beetle by the axes, to (1, 0, -0.5).
		Run("1 Horizontal=1 Vertical=-0.5");
		Near(new Vector3(1, 0, -0.5f), beetle.transform.position);
		Find<Beetle>().Die();
		Run("1 Horizontal=1");
		Near(new Vector3(1, 0, -0.5f), beetle.transform.position);
	}

	[Fact]
	public void GrabbedBallRollsShrinksAndIsFaced() {
		Run("1 Grab Horizontal=1");
		Assert.True(Ball.position.x > 0.3f);
		// The test expects the scale to drop by 0.05 for each unit the ball has rolled from its
		// start at (0, 0, 0.8).
		Assert.Equal(1 - (Ball.position - new Vector3(0, 0, 0.8f)).magnitude * 0.05f, Ball.localScale.x, 0.002);
		Assert.Equal(Mathf.Pow(Ball.localScale.x / 0.2f, 3) * 1.25f, Mass, 2);
		Vector3 toBall = Ball.position - beetle.transform.position;
		Assert.True((toBall.normalized - beetle.transform.TransformDirection(Vector3.forward)).magnitude < 0.05f);
	}

	[Fact]
	public void BallStopsShrinkingAtItsMinimumSize() {
		Find<Home>().m_minSize = 0.99f;
		Run("3 Grab Vertical=1");
		Assert.True(Ball.position.z > 2);
		Assert.InRange(Ball.localScale.x, 0.985f, 0.99f);
	}

	[Fact]
	public void ReleasingBuildWithinReachGrowsTheBall() {
		Run("0.02 Build");
		// Build adds the build factor 0.1, giving scale 1.1 and mass 5.5³ × 1.25 ≈ 207.97.
		Assert.Equal(1.1f, Ball.localScale.x, 3);
		Assert.Equal(Mathf.Pow(1.1f / 0.2f, 3) * 1.25f, Mass, 1);
		// Walking back for 2 s leaves the beetle at z -2, 2.8 from the ball and out of reach, so
		// this build changes nothing.
		Run("2 Vertical=-1");
		Run("0.02 Build");
		Assert.Equal(1.1f, Ball.localScale.x, 3);
	}

	[Fact]
	public void HungerGrowsAndEatingLowersIt() {
		Find<HungerController>().m_GetHungryTime = 1;
		Run("2.5");
		// At one level per second, 2.5 s gives level 2.
		Assert.Equal("2/10", bar.text);
		Assert.True(canEat.gameObject.activeSelf);
		Find<Home>().m_minSize = 0.95f;
		Run("0.02 Eat");
		Run("0.02 Eat");
		Assert.Equal("1/10", bar.text);
		Assert.Equal(0.9f, Ball.localScale.x, 3);
		// 0.9 / 0.2 = 4.5, and 4.5³ × 1.25 ≈ 113.9.
		Assert.Equal(113.9f, Mass, 1);
	}

	[Fact]
	public void EatingNeedsHungerAndTheBallWithinReach() {
		Run("0.02 Eat");
		Assert.Equal("0/10", bar.text);
		Assert.Equal(1f, Ball.localScale.x, 3);
		HungerController hunger = Find<HungerController>();
		hunger.m_GetHungryTime = 0.5f;
		// Hunger rises while the beetle walks to 2.8 from the ball, beyond m_CanEatDistance 1; the
		// long timer then holds the level still for the check.
		Run("2 Vertical=-1");
		hunger.m_GetHungryTime = 1000;
		Assert.False(canEat.gameObject.activeSelf);
		string level = bar.text;
		Run("0.02 Eat");
		Assert.Equal(level, bar.text);
	}

	[Fact]
	public void StarvingEndsTheGameAndFadesToBlack() {
		Find<HungerController>().m_GetHungryTime = 0.1f;
		Run("1.5");
		// At 0.1 s per level, the maximum of 10 is reached within 1.5 s; after that, input no
		// longer moves the beetle.
		Assert.Equal("10/10", bar.text);
		Run("5 Horizontal=1");
		Near(new Vector3(), beetle.transform.position);
		Assert.Equal(0f, fade.color.r);
		Assert.Equal(1f, fade.color.a, 1);
	}

	[Fact]
	public void BirdHuntsOnHAndEatsABeetleOutsideItsBall() {
		Run("0.02 H");
		Bird bird = Find<Bird>();
		Assert.True(Field<AudioSource>(bird, "audioSourceSing").isPlaying);
		Assert.Equal(18f, Field<float>(bird, "speed"), 3);
		// Frames run directly, outside Run, so the loop stops on the exact frame the dive ends.
		while (Field<bool>(bird, "diving")) {
			Engine.Frame(0.02f);
		}
		Assert.Equal(bird.huntTime / 4, bird.nextDive, 3);
		while (bird.huntTime > 0) {
			Engine.Frame(0.02f);
		}
		Assert.InRange(Field<float>(Find<CameraScript>(), "timeToHunt"), 19.9f, 40f);
		Run("0.3");
		Assert.False(beetle.activeSelf);
		Run("8");
		Assert.Equal(1f, fade.color.a, 1);
	}

	[Fact]
	public void BeetleInsideItsBallIsSpared() {
		// 0.4 s forward puts the beetle at z 0.4, which is 0.4 from the ball's centre and within
		// its radius of 0.5.
		Run("0.4 Vertical=1");
		Run("0.02 H");
		Run("20");
		Assert.True(Find<Bird>().huntTime < 0);
		Assert.True(beetle.activeSelf);
	}

	[Fact]
	public void CameraFollowsTurnsTiltsAndIsPulledInByObstaclesButHome() {
		Transform camera = cam.transform;
		Run("0.02");
		Near(new Vector3(0, 0.6864f, -0.6464f), camera.position);
		// The rock is hidden and the ball is moved to its spot, so only Home lies in the camera's
		// way, and Home must not pull the camera in.
		rock.SetActive(false);
		Ball.position = new Vector3(0, 1, -1);
		Run("0.5 MouseX=9");
		Run("0.02");
		Near(new Vector3(-2.8284f, 2.8284f, 0), camera.position);
		Run("1 MouseY=100");
		Run("0.02");
		// MouseY 100 would tilt far past MaxAngleY, so the expected pitch is the limit of 80.
		Near(Quaternion.AngleAxis(90, Vector3.up) * Quaternion.AngleAxis(80, Vector3.right) * new Vector3(0, 0, -4), camera.position);
	}

	[Fact]
	public void FadesBuildOnTheAlphaAlreadyThere() {
		Run("0.02");
		Find<Fader>().FadeWhite();
		Run("2");
		Assert.Equal(1f, fade.color.r);
		Assert.Equal(1f, fade.color.a, 1);
		Find<Fader>().FadeBlack();
		Run("2");
		Assert.Equal(0f, fade.color.r);
		// The black fade starts from the alpha of 1 left by the white one, so alpha ends near 2.
		Assert.Equal(2f, fade.color.a, 1);
	}

	[Fact]
	public void PlayAgainReloadsTheScene() {
		GameObject old = beetle;
		// 11 s passes one GetHungryTime of 10, so the reset to 0/10 can be seen.
		Run("11 Vertical=1");
		Run("PlayAgain");
		Assert.DoesNotContain(old, Engine.Objects);
		Near(new Vector3(), beetle.transform.position);
		Assert.Equal("0/10", bar.text);
	}

	[Fact]
	public void EffectStaysOnTheBallAsItRollsAndGrows() {
		Run("0.02 Build");
		Run("1 Grab Vertical=1");
		Near(Ball.position + new Vector3(0, Ball.localScale.x / 2, 0), effect.transform.position);
	}

	[Fact]
	public void GrassGetsBothPositionsAndLogsWhenTheBeetleIsUnset() {
		Run("0.5 Horizontal=1");
		Assert.Equal(beetle.transform.position, grass.Vectors["Player_Position"]);
		Assert.Equal(Ball.position, grass.Vectors["Home_Position"]);
		Find<grass_deform>().player = null;
		// Debug.LogError writes to Console.Error here, so the test swaps in a StringWriter and
		// restores the old writer before asserting.
		TextWriter error = Console.Error;
		StringWriter log = new StringWriter();
		Console.SetError(log);
		Run("0.02");
		Console.SetError(error);
		Assert.Contains("No P fo Grass deform", log.ToString());
	}
}
