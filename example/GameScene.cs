/*
 * Builds the objects the scripts look up by name, tag or field, and fires the local player's shot.
 * The managers come first, so the Awake that AddComponent sends sets GameManager.GM and
 * SoundManager.SM before any other object exists. Start waits for the first Engine.Step, so Fire
 * belongs after that Step, once Player_Controller.Start has set GM.MyID.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game scene as the engine would load it from its scene file, and the user's shot, which the local
/// player's own shooting script would fire.
/// </summary>
public static class GameScene {
	public static void Build () {
		GameObject managers = new GameObject("GameManager");
		GameManager GM = managers.AddComponent<GameManager>();
		SoundManager SM = managers.AddComponent<SoundManager>();
		managers.AddComponent<AudioSource>();
		// Each public AudioClip field of SoundManager gets a clip of its own, named after the
		// field, so none of them is null.
		foreach (FieldInfo clip in typeof(SoundManager).GetFields()) {
			if (clip.FieldType == typeof(AudioClip)) {
				clip.SetValue(SM, new AudioClip { name = clip.Name });
			}
		}
		GM.PM = new GameObject("PlayerManager").transform;
		GM.AM = new GameObject("AIManager").transform;
		new GameObject("GManager");
		new GameObject("Bullet_Gabage");
		new GameObject("Bullets");
		GM.AlretText = new GameObject("AlertText");
		GM.AlretText.AddComponent<Text>();
		GM.AlretText.AddComponent<AlertText>();
		ViewManager VM = new GameObject("ViewManager").AddComponent<ViewManager>();
		VM.Dynamite = new GameObject("DynamitePanel");
		Child(VM.Dynamite, "Count").AddComponent<Text>();
		VM.Dynamite.SetActive(false);

		// Me sits under PlayerManager because GameManager.HPHitm searches PM's children for the
		// PID equal to MyID; ownerId 1 with isMine makes Start set MyID to 1.
		GameObject me = Child(GM.PM.gameObject, "Me");
		me.tag = "Player";
		me.AddComponent<Player_Controller>();
		me.AddComponent<SphereCollider>();
		PhotonView pv = me.AddComponent<PhotonView>();
		pv.ownerId = 1;
		pv.isMine = true;

		Bot("Rex", 1, new Vector3(25, 0, 18));
		Bot("Kim", 3, new Vector3(-22, 0, 28));
		Bot("Zed", 4, new Vector3(15, 0, -30));

		GameObject dynamite = new GameObject("Dynamite");
		dynamite.transform.position = new Vector3(3, 0, 0);
		dynamite.AddComponent<Dyna>();
		dynamite.AddComponent<PhotonView>();
		dynamite.AddComponent<MeshRenderer>();
		dynamite.AddComponent<SphereCollider>();

		GameObject barrel = new GameObject("Barrel");
		barrel.tag = "Barrel";
		barrel.transform.position = new Vector3(0, 0, -8);
		barrel.AddComponent<Barrel>();
		barrel.AddComponent<SphereCollider>();

		new GameObject("Main Camera").AddComponent<Follow_Camera>();
		new GameObject("Exit").AddComponent<Exitgame>().r = new GameObject("Really");
	}

	static void Bot (string name, int weapon, Vector3 at) {
		GameObject bot = new GameObject("Bot");
		bot.transform.position = at;
		// Program finds bots by the name given here, not by Bot; AddComponent runs Awake at once,
		// so an Awake on Ai would see these components but not the children made below.
		bot.AddComponent<PhotonView>().instantiationData = new object[] { name, weapon };
		bot.AddComponent<Animator>();
		bot.AddComponent<NavMeshAgent>();
		Ai ai = bot.AddComponent<Ai>();
		GameObject body = Child(bot, "Aiget");
		body.tag = "Aiget";
		body.AddComponent<SphereCollider>();
		ai.NamePan = Child(bot, "NamePan").AddComponent<TextMesh>();
		Child(bot, "Shoot_eff").AddComponent<ParticleSystem>();
		for (int i = 0; i < 4; i++) {
			ai.HandWeapon[i] = Child(bot, "Weapon" + (i + 1));
		}
	}

	static GameObject Child (GameObject parent, string name) {
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		// Setting parent keeps the world position, so the child would stay at the origin; for a
		// bot at (25, 0, 18) this moves it there, with a local offset of zero.
		child.transform.position = parent.transform.position;
		return child;
	}

	// The local player's shot at a point, from a step in front of the player.
	public static Bullet Fire (int weapon, Vector3 at) {
		Transform me = GameObject.FindGameObjectWithTag("Player").transform;
		Quaternion aim = Quaternion.LookRotation(at - me.position);
		// Placed 1.5 ahead along the aim: from the origin toward (0, 0, -8) the yaw is 180 degrees
		// and the bullet starts at (0, 0, -1.5).
		GameObject bullet = (GameObject)Object.Instantiate(Resources.Load("Bullet"), me.position + aim * Vector3.forward * 1.5f, aim);
		bullet.transform.parent = GameObject.Find("Bullets").transform;
		bullet.GetComponent<Bullet>().SetBullet(weapon, GameObject.Find("Bullet_Gabage").transform, GameManager.GM.MyID, 0, me.name, true);
		return bullet.GetComponent<Bullet>();
	}
}
