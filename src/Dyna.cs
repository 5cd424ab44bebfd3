/*
 * A spinning dynamite pickup. Touching it on the local player's client adds one to that player's
 * dynamite count, updates the view's counter, and asks the master client by RPC to destroy it. On
 * the master client, check also destroys it after about 50 seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Dyna : MonoBehaviour {
	bool active=true;
	Vector3 spin=new Vector3(0,1,0);
	/// <summary>
	/// Degrees per frame around y: 1 while active, 5 after pickup until it is removed.
	/// </summary>
	Vector3 fastSpin=new Vector3(0,5,0);
	/// <summary>
	/// check runs once now and then keeps itself going every second.
	/// </summary>
	void Start () {
		transform.rotation = Quaternion.Euler(new Vector3(0,90,30));
		check ();
		StartCoroutine("FUpdate");
	}
	IEnumerator FUpdate () {
		while(true){
			if(active){
				transform.Rotate(spin);
			}
			else{
				transform.Rotate(fastSpin);
			}
			yield return new WaitForEndOfFrame();
		}
	}
	float ticks;
	void check(){
		// An object without a parent is moved under GManager.
		if(transform.parent==null){
			transform.parent = GameObject.Find ("GManager").transform;
		}
		if(PhotonNetwork.isMasterClient){
			ticks++;
			// The 51st call to check destroys it.
			if(ticks>50){
				PhotonNetwork.Destroy(this.gameObject);
			}
		}
		Invoke ("check", 1);
	}
	public void OnTriggerEnter(Collider coll) {
		// Every client hides it and stops further pickups. Only the client owning the touching
		// player counts the pickup.
		if (coll.CompareTag ("Player") && active) {
			if(coll.GetComponent<Player_Controller>().pv.isMine){
				SoundManager.SM.PlayAudio(SoundManager.SM.Grenade,1);
				coll.GetComponent<Player_Controller>().DynamiteCount++;
				GetComponent<PhotonView>().RPC("Deleted",PhotonTargets.MasterClient);
				ViewManager.VM.inDynamite(true);
				ViewManager.VM.Dynamite.transform.GetChild(0).GetComponent<Text>().text=coll.GetComponent<Player_Controller>().DynamiteCount+"";
			}
			GetComponent<MeshRenderer> ().enabled = false;	
			active=false;
		}
	}

	[PunRPC]
	public void Deleted(){
		PhotonNetwork.Destroy (this.gameObject);
	}
}
