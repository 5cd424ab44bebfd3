/*
 * Creates a rate-us popup on a new GameObject; OK reports RATED and cancel reports DECLINED
 * through OnComplete, after which the object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;


public class WP8RateUsPopUp : WP8PopupBase  {

	
	
	public WP8RateUsPopUp() {

	}

	

	public static WP8RateUsPopUp Create(string title, string message) {
		WP8RateUsPopUp popup =  new GameObject("WP8RateUsPopUp").AddComponent<WP8RateUsPopUp>();
		popup.title = title;
		popup.message = message;
		popup.init();


		
		return popup;
	}

	
	public void init() {
		
	}

	
	public void OnOkDel() {
		OnComplete(WP8DialogResult.RATED);
		GameObject.Destroy(this.gameObject);
	}
	
	public void OnCancelDel() {
		OnComplete(WP8DialogResult.DECLINED);
		GameObject.Destroy(this.gameObject);
	}

	
}
