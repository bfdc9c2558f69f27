// Stand-in for the Unity engine, written from what src/ calls: what a player sees and hears. Nothing is
// drawn or played; each part keeps what it was given, and a played clip prints its name.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Animator : Component {
		private Dictionary<string, float> floats = new Dictionary<string, float>();
		public string state { get; private set; }

		public void Play(string stateName) {
			state = stateName;
		}

		public void SetFloat(string name, float value) {
			floats[name] = value;
		}
	}

	public class ParticleSystem : Component {
		public bool isPlaying { get; private set; }

		public void Play() {
			isPlaying = true;
		}

		public void Stop() {
			isPlaying = false;
		}
	}

	public class SpriteRenderer : Component {
		public Color color = Color.white;
		public bool enabled = true;
	}

	public class AudioClip : Object {
		public AudioClip(string name) {
			this.name = name;
		}
	}

	public class AudioSource : Component {
		public AudioClip clip;

		public void Play() {
			Console.WriteLine("plays " + clip.name);
		}

		public void Stop() {
		}

		public void PlayOneShot(AudioClip clip) {
			Console.WriteLine("plays " + clip.name);
		}
	}
}

namespace UnityEngine.UI {

	public class Text : Component {
		public string text = "";
		public Color color = Color.white;
	}
}
