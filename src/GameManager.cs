using UnityEngine;

/// <summary>
/// The local player's side of the match: who the local player is, the players' and bots' parents,
/// the alert text, the multi-kill count and the experience.
/// </summary>
public class GameManager : MonoBehaviour {
	public static GameManager GM;
	public Transform PM;
	public Transform AM;
	public GameObject AlretText;
	public int MyID;
	public float ping2 = 0;
	public int killcount = 0;
	public int exp = 0;
	float killtime;

	void Awake () {
		GM = this;
	}

	// Kills count toward a multi-kill until 10 seconds pass without one.
	void Update () {
		if (killtime > 0) {
			killtime -= Time.deltaTime;
			if (killtime <= 0) {
				killcount = 0;
			}
		}
	}

	public void setKilltime () {
		killtime = 10;
	}

	public void setKillcount () {
		killcount++;
	}

	public void addExp (int e) {
		exp += e;
	}

	public void HPHitm (int power) {
		for (int i = 0; i < PM.childCount; i++) {
			Player_Controller p = PM.GetChild(i).GetComponent<Player_Controller>();
			if (p.PID == MyID) {
				p.pv.RPC("HPHit", PhotonTargets.All, power);
			}
		}
	}
}
