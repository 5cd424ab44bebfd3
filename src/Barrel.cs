using UnityEngine;

/// <summary>
/// Breaks when its HP first reaches 0, leaving an explosion that carries the shooter and the barrel's Power.
/// </summary>
public class Barrel : MonoBehaviour {
	public int HP = 10;
	public int Power = 10;

	public void hit (int power, int owner) {
		if (HP > 0) {
			HP -= power;
			if (HP <= 0) {
				GameObject e = (GameObject)Instantiate(Resources.Load("Explosion") as GameObject, transform.position, transform.rotation);
				e.GetComponent<Explosion>().setExplosion(owner, Power);
				Destroy(gameObject);
			}
		}
	}
}
