/*
 * Creates a dialog on a new GameObject that holds its title and message; OK reports YES and cancel
 * reports NO through OnComplete, and then the object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;


public class WP8Dialog : WP8PopupBase  {

	public WP8Dialog() {

	}

	public static WP8Dialog Create(string title, string message) {
		WP8Dialog dialog =  new GameObject("WP8Dialog").AddComponent<WP8Dialog>();
		dialog.title = title;
		dialog.message = message;
		dialog.init();

		
		return dialog;
	}


	public void init() {
		
	}
	
	public void OnOkDel() {
		
		OnComplete(WP8DialogResult.YES);
		GameObject.Destroy(this.gameObject);
	}
	
	public void OnCancelDel() {
		OnComplete(WP8DialogResult.NO);
		GameObject.Destroy(this.gameObject);
	}

	
}
