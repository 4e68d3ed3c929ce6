/*
 * Plays sound effects from Resources/Sounds, keyed by clip name in static dictionaries that Awake
 * fills, so static PlaySound works only after an instance has awakened. A forced sound mutes the
 * music player's source for the clip's length, and Update counts that time down before unmuting
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundPlayer : MonoBehaviour {
	public static SoundPlayer instance;
	
	public static bool Enabled = true;
	static Dictionary<string, AudioClip> sounds;
	static Dictionary<string, AudioSource> soundsLooped;

	
	// Use this for initialization
	void Awake () {
		instance = this;
		
		sounds = new Dictionary<string, AudioClip>();
		soundsLooped = new Dictionary<string, AudioSource>();
		LoadSounds();
	}
	
	void LoadSounds() {
		Object[] resourcesSounds = Resources.LoadAll("Sounds");
		
		foreach (Object s in resourcesSounds) {
			AudioClip sound = (AudioClip) s;
			// Dictionary.Add throws if two clips share a name.
			sounds.Add(sound.name, sound);
		}
	}

	static bool muteMusicMode = false;	
	static float muteMusic = 0;
	
	void Update () {
		if (MusicPlayer.Enabled && muteMusicMode) {
			// A zero deltaTime would stall the countdown, so time scale is set to 1 while it runs.
			if (Time.deltaTime == 0) {
				Time.timeScale = 1;
			}
			
			if (muteMusic > 0) {
				muteMusic -= Time.deltaTime;
			} else {
				Time.timeScale = 0;
				MusicPlayer.Instance.GetComponent<AudioSource>().mute = false;
				muteMusicMode = false;
			}
		}
	}
	
	public bool PlayLoopSound(string name) {
		if (Enabled) {
			if (!soundsLooped.ContainsKey(name)) {
				// Each new looped name gets its own AudioSource on this object, reused later; true
				// is returned only when playback starts.
				soundsLooped.Add(name, gameObject.AddComponent<AudioSource>());
				soundsLooped[name].clip = sounds[name];
				soundsLooped[name].Play();
				return true;
			} else {
				if (soundsLooped[name].isPlaying == false) {
					soundsLooped[name].Play();
					return true;
				} else {
					return false;
				}	
			}
		} else {
			return false;
		}
	}
	
	public static void PlaySound(string name, bool forced = false) {
		if (Enabled) {
			if (forced) {
				Time.timeScale = 1;
				muteMusicMode = true;
				muteMusic = sounds[name].length;
				MusicPlayer.Instance.GetComponent<AudioSource>().mute = true;
			}
			
			try {
				if (!sounds.ContainsKey(name)) {
					// An unknown name falls back to a random clip whose name contains it; with no
					// match, the exception is caught and logged.
					name = GetRandomSound(name);
				}
				AudioSource.PlayClipAtPoint(sounds[name], Vector3.zero);
			} catch {
				Debug.Log("No sound founded");
			}
		}
	}
	
	static string GetRandomSound(string name) {
		List<string> temp = new List<string>();
		foreach(KeyValuePair<string, AudioClip> sound in sounds) {
			if (sound.Key.Contains(name)) {
				temp.Add(sound.Key);
			}
		}
		return temp[(int)(Random.value*temp.Count)];
	}
}
