/*
 * Plays one clip at a time through the attached AudioSource, either by index into clips or by
 * passing the clip directly; the static instance is set in Awake.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public AudioClip[] clips;

	static SoundManager instance;

	void Awake() {
		instance = this;
	}

	public static SoundManager GetInstance() {
		return instance;
	}

	public void PlaySound(int idx) {
		GetComponent<AudioSource>().Stop();
		GetComponent<AudioSource>().PlayOneShot(clips[idx]);
	}

	public void PlaySound(AudioClip clip) {
		GetComponent<AudioSource>().Stop();
		GetComponent<AudioSource>().PlayOneShot(clip);
	}
}
