/*
 * Loads the "First" scene before each test and checks the WP8 helpers. Popups must report their
 * result and be removed, and the back button must return to First. The in-app manager is created
 * on first use and its init result shares its product list. The multimedia preview must show its
 * texture as a sprite.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

public class PluginTests {
	public PluginTests () {
		SceneManager.LoadScene("First");
	}

	[Fact]
	public void PopupsAnswerAndAreRemoved () {
		List<WP8DialogResult> answers = new List<WP8DialogResult>();
		// The answers list must receive the results in the order the handlers below are called:
		// two dialogs, one message, then two rate popups.
		WP8PopupBase[] popups = { WP8Dialog.Create("t", "m"), WP8Dialog.Create("t", "m"), WP8Message.Create("t", "m"), WP8RateUsPopUp.Create("t", "m"), WP8RateUsPopUp.Create("t", "m") };
		foreach (WP8PopupBase popup in popups) {
			popup.OnComplete += answers.Add;
		}
		((WP8Dialog)popups[0]).OnOkDel();
		((WP8Dialog)popups[1]).OnCancelDel();
		((WP8Message)popups[2]).onPopUpCallBack();
		((WP8RateUsPopUp)popups[3]).OnOkDel();
		((WP8RateUsPopUp)popups[4]).OnCancelDel();
		// The Step comes before the checks so that the removed popups compare equal to null
		// through Unity's overloaded ==.
		Engine.Step();
		Assert.Equal(new[] { WP8DialogResult.YES, WP8DialogResult.NO, WP8DialogResult.YES, WP8DialogResult.RATED, WP8DialogResult.DECLINED }, answers);
		Assert.All(popups, p => Assert.True(p == null));
	}

	[Fact]
	public void BackButtonShowsAwayFromTheFirstSceneAndBringsItBack () {
		WP8NativePreviewBackButton button = WP8NativePreviewBackButton.Create();
		// The click point sits 100 px from the right edge and 40 px down. From another scene the
		// click must load First, and in First it must leave the scene as it is.
		Vector2 back = new Vector2(Screen.width - 100, 40);
		SceneManager.LoadScene("Other");
		GUI.Click(back);
		Engine.Step();
		Assert.Equal("First", SceneManager.GetActiveScene().name);
		SceneManager.LoadScene("First");
		GUI.Click(back);
		Engine.Step();
		Assert.Equal("First", SceneManager.GetActiveScene().name);
		Object.Destroy(button.gameObject);
		Engine.Step();
	}

	[Fact]
	public void InAppManagerIsOneInstanceWhoseProductsTheInitResultShows () {
		// HasInstance must stay false until Instance is first read; from then on instance must be
		// that same object.
		Assert.False(WP8InAppPurchasesManager.HasInstance);
		WP8InAppPurchasesManager manager = WP8InAppPurchasesManager.Instance;
		Assert.True(WP8InAppPurchasesManager.HasInstance);
		Assert.Same(manager, WP8InAppPurchasesManager.instance);
		manager.Products.Add(new WP8ProductTemplate());
		// Code 0 must count as success and code 1 as failure, and the result's Products must be
		// the manager's own list.
		Assert.True(new WP8_InAppsInitResult(0).IsSucceeded);
		Assert.False(new WP8_InAppsInitResult(1).IsSucceeded);
		Assert.Same(manager.Products, new WP8_InAppsInitResult(0).Products);
	}

	[Fact]
	public void MultimediaPreviewShowsItsSampleTextureAsASprite () {
		GameObject preview = new GameObject("Preview");
		MultimediaSceneController multimedia = preview.AddComponent<MultimediaSceneController>();
		multimedia.SampleImage = preview.AddComponent<Image>();
		multimedia.SampleTexture = new Texture2D(64, 32);
		// After one frame the image's sprite must use the whole 64 by 32 texture.
		Engine.Step();
		Assert.Same(multimedia.SampleTexture, multimedia.SampleImage.sprite.texture);
		Assert.Equal(new Rect(0, 0, 64, 32), multimedia.SampleImage.sprite.rect);
	}
}
