/*
 * Awake publishes the instance as VM; inDynamite shows or hides the Dynamite panel.
 */
using UnityEngine;

public class ViewManager : MonoBehaviour {
	public static ViewManager VM;
	public GameObject Dynamite;

	void Awake () {
		VM = this;
	}

	public void inDynamite (bool show) {
		Dynamite.SetActive(show);
	}
}
