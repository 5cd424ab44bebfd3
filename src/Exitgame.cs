/*
 * Quits in two presses: the first ExitGame call shows r for 2.2 seconds, and a second call while
 * it is shown quits the application.
 */
using UnityEngine;
using UnityEngine.UI;

public class Exitgame : MonoBehaviour {

	float confirmTime;
	bool really;
	public GameObject r;
	// Use this for initialization
	void Start () {
		really = false;
		r.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		if (confirmTime > 0) {
			confirmTime-=Time.deltaTime;
			if(!r.GetActive()){
				r.SetActive(true);
			}
			// Set only in Update, so two calls within one frame do not quit.
			really=true;
		}
		else{
			if(really){
				if(r.GetActive()){
					r.SetActive(false);
				}
				really=false;
			}
		}
	}

	public void ExitGame(){
		// Each press restarts the 2.2 second window.
		confirmTime = 2.2f;
		if (really) {
			Application.Quit ();
		}
	}
}
