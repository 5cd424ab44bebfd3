/*
 * Awake publishes the instance as SM; PlayAudio plays a clip once through the AudioSource on the
 * same object.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	public static SoundManager SM;
	public AudioClip Impact, Bullet_dirt, Grenade;
	public AudioClip W1, W2, W3, W4, W5, W6, W7, W9, W10, W11;

	void Awake () {
		SM = this;
	}

	public void PlayAudio (AudioClip clip, int volume) {
		GetComponent<AudioSource>().PlayOneShot(clip, volume);
	}
}
