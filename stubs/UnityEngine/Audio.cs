// Stand-in for Unity's audio: clips with a length, sources that "play" for that long; no sound is made.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		private readonly float clipLength;

		/// <summary>Host's part: a clip of that name lasting that many seconds (Unity imports clips as assets).</summary>
		public AudioClip(string name, float length)
		{
			this.name = name;
			clipLength = length;
		}

		public float length { get { return clipLength; } }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		private float playingUntil = -1f;

		/// <summary>Playing until the clip's length has passed (in real time), for ever when looping, or until Stop.</summary>
		public bool isPlaying
		{
			get { return playingUntil >= 0f && (loop || Time.realtimeSinceStartup < playingUntil); }
		}

		public void Play()
		{
			if (clip == null) return;
			playingUntil = Time.realtimeSinceStartup + clip.length;
		}

		public void Stop() { playingUntil = -1f; }

		public void PlayOneShot(AudioClip oneShot)
		{
			if (oneShot != null && !isPlaying) playingUntil = Time.realtimeSinceStartup + oneShot.length;
		}

		/// <summary>Plays the clip from a temporary object at the point, which goes when the clip ends.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			if (clip == null) return;
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.Play();
			Destroy(go, clip.length);
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}
}
