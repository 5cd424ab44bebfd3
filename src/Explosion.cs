/*
 * Holds an explosion's owner and power and turns its sphere collider off one second after Start.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {

	public int Owner=16;
	public int Power=10;
	// Use this for initialization
	void Start () {
		Invoke ("expdiss", 1f);
	}

	void expdiss(){
		transform.GetComponent<SphereCollider>().enabled=false;
	}

	public void setExplosion(int owner, int power){
		Owner = owner;
		Power = power;
	}
}
