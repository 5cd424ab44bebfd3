/*
 * Holds one player's HP, life and dynamite count. Start makes the PhotonView's ownerId the PID
 * and, for the local player's view, GameManager's MyID, which HPHitm matches; HPHit, run by RPC,
 * subtracts power from HP.
 */
using UnityEngine;

public class Player_Controller : MonoBehaviour {
	public PhotonView pv;
	public GameManager GM;
	public int PID;
	public int HP = 10;
	public bool Alive = true;
	public float hptime;
	public int LastHitOwner;
	public int DynamiteCount = 0;

	void Start () {
		pv = GetComponent<PhotonView>();
		GM = GameObject.Find("GameManager").GetComponent<GameManager>();
		PID = pv.ownerId;
		if (pv.isMine) {
			GM.MyID = PID;
		}
	}

	[PunRPC]
	public void HPHit (int power) {
		HP -= power;
	}

	public void dead (int owner, string killer) {
		Alive = false;
		GM.AlretText.GetComponent<AlertText>().setText("Killed by " + killer, 2, 3);
	}
}
