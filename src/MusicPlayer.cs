/*
 * Plays background music. On Start it stores itself as the static Instance, loads every asset
 * under Resources/Music, and starts a random clip. Update starts another random clip whenever the
 * source stops, and keeps the source stopped while the static Enabled flag is false.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof (AudioSource))]
public class MusicPlayer : MonoBehaviour {
	
	public static MusicPlayer Instance;
	public static bool Enabled = true;
	List<AudioClip> sounds;
	bool looped;

	// Use this for initialization
	void Start () {
		Instance = this;
		sounds = new List<AudioClip>();
		LoadSounds();
		PlayRandomTrack();
	}
	
	void LoadSounds() {
		Object[] resourcesSounds = Resources.LoadAll("Music");
		
		foreach (Object s in resourcesSounds) {
			AudioClip sound = (AudioClip) s;
			sounds.Add(sound);
		}
	}
	
	void Play(int i) {
		if (Enabled) {
			try {
				GetComponent<AudioSource>().clip = sounds[i];
				GetComponent<AudioSource>().loop = false;
				GetComponent<AudioSource>().Play();
			} catch {
				
			}
		}
	}
	
	void Update() {
		if (!Enabled) {
			GetComponent<AudioSource>().Stop();
		} else {
			if (!GetComponent<AudioSource>().isPlaying) {
				PlayRandomTrack();
			}
		}
	}
	
	void PlayRandomTrack() {
		// Random.value scaled by the clip count, e.g. 0.6 with 4 clips gives index 2.
		int sound = (int) (Random.value*sounds.Count);
		Play(sound);
	}
}
