/*
 * Drives the game scene frame by frame through Engine and checks bot, bullet, pickup, alert,
 * camera and exit behaviour on scene objects found by name. The constructor reloads the "Test"
 * scene, makes this client the master, builds the scene and steps one frame before caching the
 * local player and the bullet parking transform. Only switches off the other bots so each
 * assertion sees one bot's effect, and Shot spawns a bullet with a chosen owner aimed from one
 * point at another. Tests run one at a time because they share the scene and the static managers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from the example's scene after its first frame.
public class GameTests {
	/// <summary>
	/// The local player's controller, found under the object name "Me".
	/// </summary>
	Player_Controller me;
	/// <summary>
	/// Spent bullets are expected back under this transform, and one test fills it by hand to check
	/// that shots reuse parked bullets.
	/// </summary>
	Transform BG;

	/// <summary>
	/// xUnit creates a new instance for every test, so this setup runs again each time. The Find
	/// calls follow Engine.Step, so they run against the scene as it stands after that first frame.
	/// </summary>
	public GameTests () {
		SceneManager.LoadScene("Test");
		PhotonNetwork.isMasterClient = true;
		GameScene.Build();
		Engine.Step();
		me = GameObject.Find("Me").GetComponent<Player_Controller>();
		BG = GameObject.Find("Bullet_Gabage").transform;
	}

	/// <summary>
	/// GameObject.Find returns null for a missing or inactive object, so GetComponent then throws.
	/// </summary>
	static Ai Bot (string name) { return GameObject.Find(name).GetComponent<Ai>(); }

	// Leaves one bot playing; the others are switched off.
	static Ai Only (string name) {
		// GameObject.Find no longer sees the bots switched off here, so looking them up later in
		// the same test fails.
		foreach (string other in new[] { "Rex", "Kim", "Zed" }) {
			if (other != name) {
				GameObject.Find(other).SetActive(false);
			}
		}
		return Bot(name);
	}

	Bullet Shot (int owner, Vector3 from, Vector3 to) {
		GameObject b = (GameObject)Object.Instantiate(Resources.Load("Bullet"), from, Quaternion.identity);
		// Only the owner, the start point and the aim vary; the other SetBullet arguments are the
		// same for every shot.
		b.GetComponent<Bullet>().SetBullet(1, BG, owner, from, Quaternion.LookRotation(to - from), 0, "Rex", 1, false);
		return b.GetComponent<Bullet>();
	}

	/// <summary>
	/// This is looked up on each access, so a test always reads the alert's current text, colour
	/// and alpha.
	/// </summary>
	static Text Alert { get { return GameManager.GM.AlretText.GetComponent<Text>(); } }

	[Fact]
	public void BotSpawnsWithNameAndWeaponFromItsData () {
		Ai kim = Bot("Kim");
		Assert.Equal("Kim", kim.NamePan.text);
		Assert.Equal(3, kim.Weapon);
		// HandWeapon holds one object per weapon, and with Weapon 3 only index 2 is expected to be
		// active.
		Assert.Equal(new[] { false, false, true, false }, System.Array.ConvertAll(kim.HandWeapon, w => w.GetActive()));
	}

	[Fact]
	public void BotWandersAndRegainsHpOnTheMasterOnly () {
		Ai rex = Only("Rex");
		GameManager.GM.PM = GameManager.GM.AM = new GameObject("Nobody").transform;
		rex.target = null;
		rex.HP = 5;
		// As a non-master client the 6.1 s run must leave HP at 5. Back on the master, the same
		// span must raise HP to 6 and change both the bot's position and its NavMeshAgent
		// destination.
		PhotonNetwork.isMasterClient = false;
		Engine.Run(6.1f);
		Assert.Equal(5, rex.HP);
		PhotonNetwork.isMasterClient = true;
		Vector3 start = rex.transform.position, goal = rex.GetComponent<NavMeshAgent>().destination;
		Engine.Run(6.1f);
		Assert.Equal(6, rex.HP);
		Assert.NotEqual(start, rex.transform.position);
		Assert.NotEqual(goal, rex.GetComponent<NavMeshAgent>().destination);
	}

	[Fact]
	public void BotDropsItsTargetAfter60sAndDiesAfter120sWithoutScoring () {
		Ai rex = Only("Rex");
		// 59.8 s keeps the target and another 0.4 s, 60.2 s in all, drops it, so the two runs
		// straddle the 60 s mark.
		Engine.Run(59.8f);
		Assert.NotNull(rex.target);
		Engine.Run(0.4f);
		Assert.Null(rex.target);
		// bb3 is set just below 120 so that a 0.2 s run crosses it. The destroyed bot then
		// compares equal to null through Unity's overloaded ==.
		rex.bb3 = 119.9f;
		Engine.Run(0.2f);
		Assert.False(rex.Alive);
		Engine.Run(3.1f);
		Assert.True(rex == null);
	}

	[Fact]
	public void BotFiresPooledOrNewBulletsAndSixPelletsWithWeapon3 () {
		Ai rex = Only("Rex");
		Transform BS = GameObject.Find("Bullets").transform;
		// With nothing parked under BG, this single call is expected to add one new bullet under
		// Bullets.
		rex.pv.RPC("ShootRPCAI", PhotonTargets.All, new object[] { 1, -1 });
		Assert.Equal(1, BS.childCount);
		Bullet[] pool = new Bullet[6];
		for (int i = 0; i < 6; i++) {
			pool[i] = ((GameObject)Object.Instantiate(Resources.Load("Bullet"), Vector3.zero, Quaternion.identity)).GetComponent<Bullet>();
			pool[i].transform.parent = BG;
		}
		// Weapon 3 must take all six parked bullets, start each one with Power 2 and move them out
		// of BG, which leaves 1 + 6 = 7 children under Bullets.
		rex.pv.RPC("ShootRPCAI", PhotonTargets.All, new object[] { 3, -1 });
		Assert.All(pool, b => Assert.True(b.start && b.Power == 2));
		Assert.Equal(0, BG.childCount);
		Assert.Equal(7, BS.childCount);
	}

	[Fact]
	public void BotReloadsAfterItsClip () {
		Ai rex = Only("Rex");
		GameObject post = new GameObject("Post");
		post.transform.position = new Vector3(200, 0, 0);
		// A target 200 units away keeps the bot firing without anything reaching it.
		rex.target = post.transform;
		Transform BS = GameObject.Find("Bullets").transform;
		Engine.Run(2);
		// Three shots by 2 s and none during the next 1.5 s, then a fourth by 4.1 s, place the
		// reload pause over at least 2 to 3.5 s.
		Assert.Equal(3, BS.childCount);
		Engine.Run(1.5f);
		Assert.Equal(3, BS.childCount);
		Engine.Run(0.6f);
		Assert.Equal(4, BS.childCount);
	}

	[Fact]
	public void KillingABotAlertsTheLocalKillerAndGivesExperience () {
		Ai rex = Only("Rex");
		rex.score = 10;
		GameScene.Fire(5, rex.transform.position);
		Engine.Run(1);
		Assert.True(!rex.Alive && rex.GetComponent<Animator>().GetBool("Death_b"));
		// With score set to 10 beforehand, the kill must leave the killed bot aimed at the local
		// player, a blue alert and exp at 58.
		Assert.Equal(me.transform, rex.target);
		Assert.Equal("You Killed Rex\n", Alert.text);
		Assert.Equal(Color.blue, Alert.color);
		Assert.Equal(58, GameManager.GM.exp);
	}

	[Fact]
	public void MultiKillLineFollowsTheCountAndTheWindow () {
		Ai rex = Only("Rex");
		// Entry i is the line expected after kill i + 1: none for the first, then rising lines,
		// with the sixth and seventh kills both "Crazy Kill!". The double spaces are part of the
		// expected strings.
		string[] lines = { "", "Double Kill!", "Triple Kill!", "Quadra  Kill!", "Penta  Kill!", "Crazy Kill!", "Crazy Kill!" };
		foreach (string line in lines) {
			rex.pv.RPC("kill", PhotonTargets.All, 1);
			Assert.Equal("You Killed Rex\n" + line, Alert.text);
		}
		Engine.Run(10.1f);
		// After 10.1 s with no kills the count is back to 0, so the multi-kill window is no longer
		// than that.
		Assert.Equal(0, GameManager.GM.killcount);
	}

	[Fact]
	public void ScoreLevelsTheBotUpInSizeSteps () {
		Ai zed = Only("Zed");
		zed.pv.RPC("scoreup", PhotonTargets.All, 200);
		// 200 points give MAXHP 12 and scale 1.09. The later calls add on top of that to totals of
		// 8550, 9500, 39000 and 41000, with the scales listed in size.
		Assert.Equal(12, zed.MAXHP);
		Assert.Equal(1.09f, zed.transform.localScale.x, 3);
		int[] score = { 8550 - 200, 950, 29500, 2000 };
		float[] size = { 1.57f, 1.6f, 2f, 2.01f };
		for (int i = 0; i < 4; i++) {
			zed.scoreup(score[i]);
			Assert.Equal(size[i], zed.transform.localScale.x, 3);
		}
	}

	[Fact]
	public void BulletArmsPerWeaponAndFlies () {
		Only("Rex");
		Bullet b = GameScene.Fire(4, new Vector3(-100, 0, 0));
		// The values are compared element by element, so Power, Speed, Down, scale and clip are
		// all pinned for weapon 4.
		Assert.Equal(new object[] { 4, 52f, 0.8f, 0.8f, SoundManager.SM.W4 }, new object[] { b.Power, b.Speed, b.Down, b.transform.localScale.x, b.GetComponent<AudioSource>().clip });
		float x = b.transform.position.x;
		Engine.Run(0.1f);
		// A bullet aimed at x = -100 must move more than 3 units along -x in 0.1 s, and at speed
		// 52 it covers about 5.2.
		Assert.True(b.transform.position.x < x - 3);
		// This shorter SetBullet call takes no position or rotation, and here it must set the
		// scale to 1.35.
		b.SetBullet(1, BG, 1, 0, "Me", 2, true);
		Assert.Equal(1.35f, b.transform.localScale.x, 3);
		Bullet grow = GameScene.Fire(11, new Vector3(-100, 0, 0));
		Engine.Run(0.5f);
		Assert.True(grow.transform.localScale.x > 1.1f);
		// Weapon 11 bullets grow in flight, and Power must equal the rounded scale plus 3; a scale
		// of 1.4, for example, rounds to 1 and gives Power 4.
		Assert.Equal(Mathf.RoundToInt(grow.transform.localScale.x) + 3, grow.Power);
	}

	[Fact]
	public void BotBulletHurtsTheLocalPlayerAndParks () {
		Only("Rex");
		Bullet b = Shot(-1, new Vector3(0, 0, 5), Vector3.zero);
		Engine.Run(0.3f);
		// HP drops from 10, the value BulletNeverHurtsItsShooter sees untouched, to 7. The hit
		// bullet must then sit under BG, unstarted and with its renderer off.
		Assert.Equal(7, me.HP);
		Assert.Equal(-1, me.LastHitOwner);
		Assert.True(b.transform.parent == BG && !b.start && !b.GetComponent<MeshRenderer>().enabled);
	}

	[Fact]
	public void DeathNamesTheKiller () {
		Only("Rex");
		GameObject ann = new GameObject("Ann");
		ann.transform.parent = GameManager.GM.PM;
		ann.AddComponent<Player_Controller>();
		// Owner id 2 on Ann's PhotonView is what lets the later shot from owner 2 be credited to
		// her; the Step lets her new components run first.
		ann.AddComponent<PhotonView>().ownerId = 2;
		Engine.Step();
		me.HP = 1;
		Shot(2, new Vector3(0, 0, 5), Vector3.zero);
		Engine.Run(0.3f);
		Assert.False(me.Alive);
		Assert.Equal("Killed by Ann", Alert.text);
		// Alive is reset by hand so that a second lethal hit, this time from owner -1, can be
		// checked; that one must name Rex.
		me.Alive = true;
		Shot(-1, new Vector3(0, 0, 5), Vector3.zero);
		Engine.Run(0.3f);
		Assert.Equal("Killed by Rex", Alert.text);
	}

	[Fact]
	public void BulletNeverHurtsItsShooter () {
		Only("Rex");
		// Owner 1 matches the local player here, so HP must stay at 10 and the bullet must still
		// be flying.
		Bullet b = Shot(1, new Vector3(0, 0, 5), Vector3.zero);
		Engine.Run(0.3f);
		Assert.Equal(10, me.HP);
		Assert.True(b.start);
	}

	[Fact]
	public void WallStopsABulletAndASwordReflectsIt () {
		Only("Rex");
		new GameObject("Wall").AddComponent<SphereCollider>().transform.position = new Vector3(0, 0, 40);
		GameObject sword = new GameObject("Sword");
		sword.tag = "Sword";
		sword.AddComponent<SphereCollider>().transform.position = new Vector3(0, 0, -40);
		// The plain collider at z = 40 must park the bullet fired toward it. The collider tagged
		// Sword at z = -40 must send its bullet back, so that bullet ends short of -40 and is
		// still started.
		Bullet stopped = Shot(1, new Vector3(0, 0, 30), new Vector3(0, 0, 50));
		Bullet reflected = Shot(1, new Vector3(0, 0, -30), new Vector3(0, 0, -50));
		Engine.Run(0.5f);
		Assert.True(stopped.transform.parent == BG && !stopped.start);
		Assert.True(reflected.start && reflected.transform.position.z > -40);
	}

	[Fact]
	public void BarrelBreaksIntoAnExplosionCarryingTheShooter () {
		Only("Rex");
		GameScene.Fire(5, new Vector3(0, 0, -8));
		Engine.Run(0.3f);
		// The shot at (0, 0, -8) is expected to destroy the scene's Barrel and leave an explosion
		// with owner 1 and Power 10. Its collider is on at first and off within a second.
		Assert.Null(GameObject.Find("Barrel"));
		Explosion e = GameObject.Find("Explosion(Clone)").GetComponent<Explosion>();
		Assert.Equal(new[] { 1, 10 }, new[] { e.Owner, e.Power });
		Assert.True(e.GetComponent<SphereCollider>().enabled);
		Engine.Run(1);
		Assert.False(e.GetComponent<SphereCollider>().enabled);
	}

	[Fact]
	public void DynamitePickupCountsForTheLocalPlayer () {
		Only("Rex");
		me.transform.position = new Vector3(3, 0, 0);
		// Standing at (3, 0, 0) for one frame is enough to collect the Dynamite, which shows the
		// HUD icon with the count "1".
		Engine.Step();
		Assert.Equal(1, me.DynamiteCount);
		Assert.True(ViewManager.VM.Dynamite.GetActive());
		Assert.Equal("1", ViewManager.VM.Dynamite.transform.GetChild(0).GetComponent<Text>().text);
		Assert.Null(GameObject.Find("Dynamite"));
	}

	[Fact]
	public void DynamiteExpiresAfterAbout50s () {
		Only("Rex").gameObject.SetActive(false);
		// The last bot is switched off as well; the pickup must still exist at 45 s and be gone by
		// 51 s.
		Engine.Run(45);
		Assert.NotNull(GameObject.Find("Dynamite"));
		Engine.Run(6);
		Assert.Null(GameObject.Find("Dynamite"));
	}

	[Fact]
	public void AlertTextColoursByTypeAndFades () {
		Only("Rex").gameObject.SetActive(false);
		AlertText alert = GameManager.GM.AlretText.GetComponent<AlertText>();
		// The second argument sets the colour: 1 blue, 3 white, 2 red. The last alert keeps full
		// alpha at 0.9 s and is at 0 by 1.1 s.
		alert.setText("a", 1, 1);
		Assert.Equal(Color.blue, Alert.color);
		alert.setText("b", 3, 1);
		Assert.Equal(Color.white, Alert.color);
		alert.setText("c", 2, 1);
		Assert.Equal(Color.red, Alert.color);
		Engine.Run(0.9f);
		Assert.Equal(1, Alert.alpha);
		Engine.Run(0.2f);
		Assert.Equal(0, Alert.alpha);
	}

	[Fact]
	public void CameraFollowsThePlayer () {
		me.transform.position = new Vector3(5, 0, 5);
		Engine.Step();
		// The camera keeps the player's x and sits at y 50 and z 37.5 behind the player: 5 - 37.5
		// = -32.5.
		Assert.Equal(new Vector3(5, 50, -32.5f), GameObject.Find("Main Camera").transform.position);
	}

	[Fact]
	public void ExitQuitsOnASecondPressWithinTheWindow () {
		Exitgame exit = GameObject.Find("Exit").GetComponent<Exitgame>();
		exit.ExitGame();
		Engine.Step();
		Assert.True(exit.r.GetActive());
		// With no second press within 2.3 s, Run must return false and exit.r must be inactive
		// again. Two presses one frame apart must make Run return true.
		Assert.False(Engine.Run(2.3f));
		Assert.False(exit.r.GetActive());
		exit.ExitGame();
		Engine.Step();
		exit.ExitGame();
		Assert.True(Engine.Run(1));
	}
}
