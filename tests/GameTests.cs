/*
 * Plays the game through Program.Command as a console player would, then checks scenes, view, VR
 * parts, enemies, pickups, throws, score, timer and sound through Engine's objects and the
 * captured console. Each test gets a fresh instance whose constructor reloads the start screen,
 * while Level loads scene 1 directly with enemy waves off unless asked. Condiment prefabs live
 * outside the scene, so tests reach them through the baskets and copy them in with Instantiate.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {

	readonly StringWriter _log = new StringWriter();

	/// <summary>
	/// Start reloads scene 0, which clears the previous test's objects; of the other static input
	/// state, only the gyro flag and mouse position are reset here.
	/// </summary>
	public GameTests() {
		Console.SetOut(_log);
		SystemInfo.supportsGyroscope = false;
		Input.mousePosition = Vector3.zero;
		Program.Start();
	}

	static void Play(params string[] commands) {
		foreach(string command in commands) Program.Command(command);
	}

	static T Find<T>() => Engine.objects.Select(g => g.GetComponent<T>()).First(c => c != null);

	static GameObject[] Named(string name) => Engine.objects.Where(g => g.name == name).ToArray();

	static Vector3 View() => Camera.main.transform.rotation.eulerAngles;

	// The level as the program builds it, without enemy waves unless asked.
	static void Level(bool waves = false) {
		// Load has already woken the spawn manager, but once disabled it gets no Start or Update
		// from Engine.Frame.
		Engine.Load(1);
		Find<EnemySpawnManager>().enabled = waves;
	}

	/// <summary>
	/// Prefabs are not in Engine.objects, so they are found through the basket that names them.
	/// </summary>
	static GameObject Condiment(string name) => Engine.objects.Select(g => g.GetComponent<Basket>()).First(b => b && b.Throwable.name == name).Throwable;

	[Fact]
	public void AClickOnTheStartScreenLoadsTheLevel() {
		Play("wait 0.5");
		Assert.Equal(0, Engine.loadedScene);
		Play("click");
		Assert.Equal(1, Engine.loadedScene);
	}

	[Fact]
	public void WithoutAGyroscopeADragTurnsTheViewWithPitchHeldWithinStraightUpAndDown() {
		Play("click");
		Assert.False(GyroCam.Instance.GyroButtonGO.activeSelf);
		Play("drag 3000 -3000", "wait 3");
		Assert.Equal(10f, View().x, 0.1f);
		Assert.Equal(190f, View().y, 0.1f);
		Play("drag 0 -60000", "wait 3");
		Assert.Equal(90f, View().x, 0.5f);
	}

	[Fact]
	public void TheGyroscopeTurnsTheViewAndHandsOverToDraggingAndBack() {
		SystemInfo.supportsGyroscope = true;
		Play("click", "tilt 60 0 0", "wait 0.1");
		Assert.True(GyroCam.Instance.GyroButtonGO.activeSelf);
		Assert.Equal(30f, View().x, 0.1f);
		Play("manual", "tilt 90 0 0", "wait 1");
		Assert.Equal(30f, View().x, 0.1f);
		Play("gyro", "wait 0.5");
		// Back on the gyro, the view eases toward it over about a second: partway after 0.5 s, and
		// there after 1.1 s.
		Assert.InRange(View().x, 5f, 25f);
		Play("wait 0.6");
		Assert.Equal(0f, View().x, 0.1f);
		// A fixed rotation is in the gyro's frame: 90 degrees from its 180.
		GyroCam.Instance.HardSetRotation(Quaternion.Euler(0, 90, 0));
		Play("wait 3");
		Assert.Equal(270f, View().y, 0.1f);
		GyroCam.Instance.FollowGyro = true;
		Play("wait 3");
		Assert.Equal(180f, View().y, 0.1f);
	}

	[Fact]
	public void TheCardboardButtonSwitchesVrAndPlaysItsSpritesToEitherEnd() {
		Play("click");
		GameObject camera = Camera.main.gameObject;
		Behaviour[] parts = { camera.GetComponent<Cardboard>(), camera.GetComponent<StereoController>(), camera.GetComponent<CardboardHead>() };
		Func<string> sprite = () => Program.CardboardButton.CardboardButtonImage.sprite.name;
		Assert.All(parts, p => Assert.False(p.enabled));
		Play("cardboard", "wait 0.1");
		Assert.All(parts, p => Assert.True(p.enabled));
		Assert.True(camera.GetComponent<Cardboard>().VRModeEnabled);
		// Six frames after switching on, the sprite has stepped to cardboard1; a second later it
		// rests at cardboard3.
		Assert.Equal("cardboard1", sprite());
		Play("wait 1");
		Assert.Equal("cardboard3", sprite());
		Play("cardboard", "wait 0.1");
		Assert.All(parts, p => Assert.False(p.enabled));
		Assert.Equal("cardboard1", sprite());
		Play("wait 1");
		Assert.Equal("cardboard0", sprite());
		// A long frame steps past either end, and the sprite stops there.
		Play("cardboard", "wait 0.1");
		Engine.Frame(0.2f);
		Assert.Equal("cardboard3", sprite());
		Play("cardboard", "wait 0.1");
		Engine.Frame(0.2f);
		Assert.Equal("cardboard0", sprite());
	}

	[Fact]
	public void EnemiesSpawnAtTheSpawnPointsAndWalkToThePlayer() {
		Level(true);
		EnemySpawnManager waves = Find<EnemySpawnManager>();
		waves.MinSpawnInterval = waves.MaxSpawnInterval = 1f;
		// 1.05 s is 63 frames, just past the one-second interval.
		Play("wait 1.05");
		Transform enemy = Find<Enemy>().transform;
		Assert.Contains(Enumerable.Range(0, 3), i => Vector3.Distance(waves.transform.GetChild(i).position, enemy.position) < 0.1f);
		float before = Vector3.Distance(enemy.position, Program.Player.transform.position);
		Play("wait 1");
		// The Enemy's default Speed of 1 closes one unit in the 60 frames of a second.
		Assert.Equal(before - 1, Vector3.Distance(enemy.position, Program.Player.transform.position), 0.05f);
		// At one enemy a second, 2.05 s gives two.
		Assert.Equal(2, Engine.objects.Count(g => g.GetComponent<Enemy>()));
	}

	[Fact]
	public void AnEnemyHurtsThePlayerOnReachingThemAndFallsToThrownItemsScoringAPoint() {
		Level();
		Play("wait 0.1");
		Enemy prefab = Find<EnemySpawnManager>().Enemies[0];
		// The walker starts 2.5 units from the camera at (0, 1.6, 0); at Speed 1 it is within
		// ReachDistance 1 after 1.5 s, inside the later 2 s wait.
		Enemy walker = (Enemy)UnityEngine.Object.Instantiate(prefab, new Vector3(0, 1.6f, -2.5f), Quaternion.identity);
		Enemy target = (Enemy)UnityEngine.Object.Instantiate(prefab, new Vector3(0, 1.6f, -10), Quaternion.identity);
		walker.SetTarget(Program.Player);
		target.SetTarget(Program.Player);
		// Ketchup's 5 damage leaves the target's 10 health at 5; the mustard's 10 then takes it
		// below zero.
		UnityEngine.Object.Instantiate(Condiment("Ketchup"), target.transform.position, Quaternion.identity);
		Play("wait 0.1");
		Assert.Equal(5f, target.Health);
		Assert.Contains(target.gameObject, Engine.objects);
		UnityEngine.Object.Instantiate(Condiment("Mustard"), target.transform.position, Quaternion.identity);
		Play("wait 0.1");
		Assert.DoesNotContain(target.gameObject, Engine.objects);
		Assert.Equal("1", Program.Score.text);
		Assert.Equal(20f, Program.Player.Health);
		Play("wait 2");
		Assert.DoesNotContain(walker.gameObject, Engine.objects);
		Assert.Equal(15f, Program.Player.Health);
	}

	[Fact]
	public void ObjectsSpawnOnlyAtSpawnPointsThatHoldNone() {
		Level();
		ObjectSpawnManager shelf = Find<ObjectSpawnManager>();
		shelf.MinSpawnRate = shelf.MaxSpawnRate = 0.5f;
		Play("wait 15");
		// With both spawn rates fixed at 0.5, 15 s is ample time to fill all three points, yet
		// each holds only one item.
		Assert.All(shelf._spawnPoints, p => Assert.Equal(1, p.childCount));
		Assert.All(shelf._spawnPoints, p => Assert.Equal(p.position, p.GetChild(0).position));
	}

	[Fact]
	public void FireWhileLookingAtABasketTakesADisplayCopyOfItsItem() {
		Level();
		Play("drag 5500 -5200", "wait 2", "fire 0.1");
		Transform socket = Program.Player.SelectedObjectSocket.transform;
		Assert.Equal(1, socket.childCount);
		GameObject held = socket.GetChild(0).gameObject;
		Assert.Equal("Ketchup", held.name);
		Assert.Null(held.GetComponent<Rigidbody>());
		Assert.Null(held.GetComponent<BoxCollider>());
	}

	[Fact]
	public void FireThrowsAlongTheViewOncePerFireRateUntilTheAmmoRunsOut() {
		Level();
		Play("drag -5500 -5200", "wait 2", "fire 0.1", "drag 5500 5200", "wait 2", "fire 0.5");
		Func<Rigidbody[]> thrown = () => Engine.objects.Select(g => g.GetComponent<Rigidbody>()).Where(r => r && r.velocity.magnitude > 0).ToArray();
		Rigidbody first = Assert.Single(thrown());
		// ThrowForce 10, applied as an impulse to the default mass of 1, gives the asserted speed
		// of 10 toward -Z.
		Assert.Equal(-10f, first.velocity.z, 0.01f);
		Assert.Equal(1, Program.Player.SelectedObjectSocket.transform.childCount);
		Play("fire 2");
		// Three throws in all empty the socket, which fits the mustard's ammo of 3.
		Assert.Equal(3, thrown().Length);
		Assert.Equal(0, Program.Player.SelectedObjectSocket.transform.childCount);
		Play("fire 1.5");
		Assert.Equal(3, thrown().Length);
	}

	[Fact]
	public void AThrownItemThatTouchesAnythingSplashesForASecondWithItsSoundAndIsGone() {
		Level();
		// The copy overlaps the basket's box and has a Rigidbody, so the first physics step sends
		// OnTriggerEnter.
		UnityEngine.Object.Instantiate(Condiment("Ketchup"), Find<Basket>().transform.position, Quaternion.identity);
		Play("wait 0.5");
		Assert.Contains("sound: Ketchup splat", _log.ToString());
		Assert.Empty(Named("Ketchup"));
		Assert.Single(Named("Ketchup splash"));
		Play("wait 0.6");
		Assert.Empty(Named("Ketchup splash"));
	}

	[Fact]
	public void DamageToZeroHealthLogsPlayerDeadAndLoadsGameOver() {
		Level();
		// 15 of the 20 health leaves the player alive; the next 5 reaches zero.
		Program.Player.Damage(15f);
		Play("wait 0.1");
		Assert.Equal(1, Engine.loadedScene);
		Program.Player.Damage(5f);
		// The death is logged at once, while the scene switch waits for the end of the next frame.
		Assert.Contains("Player dead", _log.ToString());
		Play("wait 0.1");
		Assert.Equal(2, Engine.loadedScene);
	}

	[Fact]
	public void TheScoreShowsThePoints() {
		Level();
		Play("wait 0.1");
		ScoreManager.GetInstance().AddScore();
		ScoreManager.GetInstance().AddScore();
		Assert.Equal("2", Program.Score.text);
	}

	[Fact]
	public void TheTimerShowsMinutesAndSecondsOfTheRoundedTotal() {
		Level();
		// 59.6 s rounds to 60, shown as 01:00; adding 15.4 s makes 75, shown as 01:15.
		Engine.Frame(59.6f);
		Assert.Equal("01:00", Program.Timer.text);
		Engine.Frame(15.4f);
		Assert.Equal("01:15", Program.Timer.text);
	}

	[Fact]
	public void TheSoundManagerPlaysAClipByIndexOrItself() {
		Level();
		SoundManager.GetInstance().PlaySound(0);
		SoundManager.GetInstance().PlaySound(new AudioClip { name = "Splat" });
		Assert.Equal("sound: Music|sound: Splat|", _log.ToString().Replace(Environment.NewLine, "|"));
	}

	[Fact]
	public void ARotatingObjectTurnsAboutItsZAxis() {
		Level();
		Transform sign = Find<RotatingObject>().transform;
		Play("wait 1");
		Assert.Equal(45f, sign.rotation.eulerAngles.z, 0.1f);
		Assert.Equal(0f, sign.rotation.eulerAngles.x, 0.1f);
	}
}
