/*
 * Keeps a green Back button alive across scene loads; the button is hidden in the scene that was
 * active on Awake, and pressing it loads that scene again.
 */
using UnityEngine;
using System;


public class WP8NativePreviewBackButton : WPNFeaturePreview {

	string initalSceneName = "scene";


	public static WP8NativePreviewBackButton Create() {
		return new GameObject("BackButton").AddComponent<WP8NativePreviewBackButton>();
	}

	void Awake() {
		DontDestroyOnLoad(this.gameObject);
		this.initalSceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
	}

	void OnGUI() {

	

		float w = 120f;
		// With w = 120 the button is 120 by 48, placed 144 pixels from the right edge and 24 from
		// the top.
		float x = Screen.width - (w * 1.2f);
		float y = w * 0.2f;

		if(!UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals(this.initalSceneName)) {
			Color defautlColor = GUI.color;
			GUI.color = Color.green;
			if(GUI.Button(new Rect(x, y, w, w * 0.4f), "Back")) {

				UnityEngine.SceneManagement.SceneManager.LoadScene(this.initalSceneName);

			}
			GUI.color = defautlColor;

		}
	}
}
