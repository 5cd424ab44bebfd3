/*
 * Creates a one-button message on a new GameObject; its callback reports YES through OnComplete
 * and then destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;


public class WP8Message : WP8PopupBase  {

	
	public WP8Message() {
		
	}
	
	public static WP8Message Create(string title, string message) {
		WP8Message msg =  new GameObject("WP8Message").AddComponent<WP8Message>();
		msg.title = title;
		msg.message = message;
		msg.init();


		
		return msg;
	}
	
	
	public void init() {
		
	}
	
	public void onPopUpCallBack() {
		OnComplete(WP8DialogResult.YES);
		GameObject.Destroy(this.gameObject);
	}

}
