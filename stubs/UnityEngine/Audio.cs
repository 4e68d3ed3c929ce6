// A stand-in for the Unity engine: clips, sources and the Resources folder. Nothing can be heard
// here, so a clip that starts prints its name.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public class AudioClip : Object {
		public float length;

		/// <summary>
		/// Reads a WAV file: its length is the data chunk's size over the byte rate.
		/// </summary>
		internal AudioClip(string file) {
			name = Path.GetFileNameWithoutExtension(file);
			byte[] wave = File.ReadAllBytes(file);
			int data = wave.AsSpan().IndexOf("data"u8);
			length = BitConverter.ToInt32(wave, data + 4) / (float)BitConverter.ToInt32(wave, 28);
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public bool mute;
		bool playing;
		float startTime;

		public bool isPlaying {
			get { return playing && (loop || Engine.Clock < startTime + clip.length); }
		}

		public void Play() {
			playing = true;
			startTime = Engine.Clock;
			Started(clip);
		}

		public void Stop() {
			playing = false;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
			Started(clip);
		}

		static void Started(AudioClip clip) {
			Console.WriteLine("Plays " + clip.name);
		}
	}

	public static class Resources {
		/// <summary>
		/// One AudioClip for each WAV file in the game's Resources/path folder, in name order.
		/// </summary>
		public static Object[] LoadAll(string path) {
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			return Directory.GetFiles(folder, "*.wav").Order().Select(file => new AudioClip(file)).ToArray();
		}
	}
}
