/*
 * Runs either the game for 60 simulated seconds or the plug-in checks, and prints what the scripts
 * do. Game builds the scene and takes one Engine.Step so every Start runs. It then plays 600 ticks
 * of 0.1 s: at set ticks it acts for the user or the network, advances the engine with Engine.Run,
 * and prints each watched value only when it changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: does the host's part (the scene, the frame loop, the user's moves and shots, the network's
/// score message) and prints what the scripts did. With "wp8" it runs the plug-in's scripts instead.
/// </summary>
class Program {
	/// <summary>
	/// Label time of printed lines, tick / 10, set before the tick's actions and reports.
	/// </summary>
	static float t;
	/// <summary>
	/// Last printed value per key, so Report prints a key only when it is new or changed.
	/// </summary>
	static Dictionary<string, string> seen = new Dictionary<string, string>();

	static void Main (string[] args) {
		if (args.Length > 0 && args[0] == "wp8") {
			Plugin();
		} else {
			Game();
		}
	}

	static void Game () {
		GameScene.Build();
		// This Step runs every Start; Player_Controller.Start sets GM.MyID to 1, which Fire passes
		// on to bullets.
		Engine.Step();
		Player_Controller me = GameObject.Find("Me").GetComponent<Player_Controller>();
		// Bots are looked up by the names Build gave in their instantiationData, not by the name
		// Bot.
		List<Ai> bots = new[] { "Rex", "Kim", "Zed" }.Select(n => GameObject.Find(n).GetComponent<Ai>()).ToList();
		foreach (Ai bot in bots) {
			Console.WriteLine("bot spawned: " + bot.name + ", name plate \"" + bot.NamePan.text + "\", weapon " + bot.Weapon + " in hand: " + bot.shotpoint.name);
		}
		for (int tick = 1; tick <= 600; tick++) {
			t = tick / 10f;
			switch (tick) {
				case 3: Shoot(5, "Rex"); break;
				case 6: Shoot(5, "Zed"); break;
				case 9:
					Say("user", "walks onto the dynamite");
					// The dynamite lies at (3, 0, 0): Me's sphere and its sphere, both 0.5,
					// overlap during the next Run, which sends OnTriggerEnter to both.
					me.transform.position = new Vector3(3, 0, 0);
					break;
				case 12: case 15: case 18: case 21:
					Say("user", "fires weapon 1 at the barrel");
					GameScene.Fire(1, new Vector3(0, 0, -8));
					break;
				case 200:
					// bots[1] is Kim; UnityEngine.Object's == makes a destroyed bot count as null,
					// so no RPC is sent for it.
					if (bots[1] != null) {
						Say("network", "Kim scored 200");
						bots[1].pv.RPC("scoreup", PhotonTargets.All, 200);
					}
					break;
				case 580: case 585:
					Say("user", "presses the exit button");
					GameObject.Find("Exit").GetComponent<Exitgame>().ExitGame();
					break;
			}
			// Five Steps of 0.02 s; true once Application.Quit has been called.
			if (Engine.Run(0.1f)) {
				Say("game", "quit");
				return;
			}
			Text alert = GameManager.GM.AlretText.GetComponent<Text>();
			// An empty text reads none and an alpha of 0 reads faded; otherwise blue 1 with red 1
			// is white, blue 1 alone is blue and any other colour is red, so Color.red (1, 0, 0)
			// reads red.
			Report("alert", alert.text == "" ? "none" : alert.alpha == 0 ? "faded" : (alert.color.b == 1 ? alert.color.r == 1 ? "white" : "blue" : "red") + ": " + alert.text.TrimEnd().Replace("\n", " / "));
			Report("Me", "HP " + me.HP + (me.Alive ? "" : ", dead"));
			Report("kills", GameManager.GM.killcount + " in the multi-kill window, experience " + GameManager.GM.exp);
			// GetChild(0) is the Count text Build made as the panel's first child.
			Report("dynamite", ViewManager.VM.Dynamite.GetActive() ? "count " + me.DynamiteCount + ", panel shows " + ViewManager.VM.Dynamite.transform.GetChild(0).GetComponent<Text>().text : "panel hidden");
			Report("pickup", GameObject.Find("Dynamite") == null ? "removed" : "lying");
			GameObject barrel = GameObject.Find("Barrel"), explosion = GameObject.Find("Explosion(Clone)");
			Report("barrel", barrel == null ? "broken" : "HP " + barrel.GetComponent<Barrel>().HP);
			Report("explosion", explosion == null ? "none" : "owner " + explosion.GetComponent<Explosion>().Owner + ", power " + explosion.GetComponent<Explosion>().Power + ", collider " + (explosion.GetComponent<SphereCollider>().enabled ? "on" : "off"));
			foreach (Ai bot in bots) {
				// A destroyed bot stays in the list and compares equal to null, yet the C# object
				// remains, so it still supplies its key.
				Report(bot.Name, bot == null ? "removed" : "HP " + bot.HP + "/" + bot.MAXHP + ", size " + bot.transform.localScale.x.ToString("0.00") + (bot.Alive ? "" : ", dead"));
			}
			// Every 100 ticks, that is every 10 simulated seconds.
			if (tick % 100 == 0) {
				foreach (Ai bot in bots.Where(b => b != null)) {
					Say(bot.name, "at " + bot.transform.position + ", target " + (bot.target == null ? "none" : bot.target.name));
				}
				Say("bullets", GameObject.Find("Bullets").transform.childCount + " under Bullets, " + GameObject.Find("Bullet_Gabage").transform.childCount + " under Bullet_Gabage, the pool");
				Say("camera", "at " + GameObject.Find("Main Camera").transform.position);
			}
		}
	}

	static void Shoot (int weapon, string bot) {
		if (GameObject.Find(bot) != null) {
			Say("user", "fires weapon " + weapon + " at " + bot);
			GameScene.Fire(weapon, GameObject.Find(bot).transform.position);
		}
	}

	static void Report (string key, string value) {
		if (!seen.ContainsKey(key) || seen[key] != value) {
			seen[key] = value;
			Say(key, value);
		}
	}

	static void Say (string who, string what) {
		Console.WriteLine(t.ToString("0.0").PadLeft(5) + " s  " + who + ": " + what);
	}

	static void Plugin () {
		WP8Dialog ok = WP8Dialog.Create("Save", "Save the game?"), cancel = WP8Dialog.Create("Save", "Save the game?");
		WP8Message message = WP8Message.Create("Hello", "Welcome back");
		WP8RateUsPopUp rate = WP8RateUsPopUp.Create("Rate us", "Do you like it?"), decline = WP8RateUsPopUp.Create("Rate us", "Do you like it?");
		ok.OnComplete += r => Console.WriteLine("dialog, OK pressed: " + r);
		cancel.OnComplete += r => Console.WriteLine("dialog, Cancel pressed: " + r);
		message.OnComplete += r => Console.WriteLine("message, closed: " + r);
		rate.OnComplete += r => Console.WriteLine("rate us, OK pressed: " + r);
		decline.OnComplete += r => Console.WriteLine("rate us, Cancel pressed: " + r);
		ok.OnOkDel();
		cancel.OnCancelDel();
		message.onPopUpCallBack();
		rate.OnOkDel();
		decline.OnCancelDel();
		// Destroy takes effect only at the end of a Step, so one runs before the count.
		Engine.Step();
		Console.WriteLine("popups left after the answers: " + new WP8PopupBase[] { ok, cancel, message, rate, decline }.Count(p => p != null));

		WP8NativePreviewBackButton.Create();
		// LoadScene at once removes every root object not marked by DontDestroyOnLoad.
		SceneManager.LoadScene("Multimedia");
		Engine.Step();
		Console.WriteLine("scene changed to " + SceneManager.GetActiveScene().name + "; the user clicks Back");
		// The point is (800 - 144 + 60, 24 + 24) = (716, 48); the next Step's OnGUI pass answers
		// it, and that Step then clears it.
		GUI.Click(new Vector2(Screen.width - 144 + 60, 24 + 24));
		Engine.Step();
		Console.WriteLine("back button took the scene back to " + SceneManager.GetActiveScene().name);

		Console.WriteLine("in-app manager before first use, HasInstance: " + WP8InAppPurchasesManager.HasInstance);
		WP8InAppPurchasesManager.Instance.Products.Add(new WP8ProductTemplate());
		Console.WriteLine("after, HasInstance: " + WP8InAppPurchasesManager.HasInstance + ", one instance: " + (WP8InAppPurchasesManager.Instance == WP8InAppPurchasesManager.instance) + ", object " + WP8InAppPurchasesManager.Instance.name);
		WP8_InAppsInitResult done = new WP8_InAppsInitResult(0), failed = new WP8_InAppsInitResult(3);
		Console.WriteLine("in-app init, status 0: succeeded " + done.IsSucceeded + ", products " + done.Products.Count + "; status 3: succeeded " + failed.IsSucceeded);

		GameObject preview = new GameObject("MultimediaPreview");
		MultimediaSceneController multimedia = preview.AddComponent<MultimediaSceneController>();
		multimedia.SampleImage = preview.AddComponent<Image>();
		// Set after AddComponent, whose Awake has run, but before the Step that runs Start.
		multimedia.SampleTexture = new Texture2D(64, 32);
		Engine.Step();
		Sprite sprite = multimedia.SampleImage.sprite;
		Console.WriteLine("multimedia preview shows a sprite of " + sprite.rect.width + "x" + sprite.rect.height + " from the sample texture: " + (sprite.texture == multimedia.SampleTexture));
	}
}
