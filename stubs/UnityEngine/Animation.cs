// Stand-in for Unity's legacy Animation: named clips with a length; a played clip "plays" for its length (scaled by
// its speed) in game time, or for ever when it loops. Nothing is animated.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
		ClampForever = 8,
	}

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public sealed class AnimationClip : Object
	{
		private readonly float clipLength;
		public WrapMode wrapMode;

		/// <summary>Host's part: a clip of that name lasting that many seconds (Unity imports clips as assets).</summary>
		public AnimationClip(string name, float length)
		{
			this.name = name;
			clipLength = length;
		}

		public float length { get { return clipLength; } }
	}

	[Serializable]
	public sealed class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public float speed = 1f;
		public int layer;
		public WrapMode wrapMode;
		public float time;
		internal bool playing;

		public float length { get { return clip == null ? 0f : clip.length; } }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public WrapMode wrapMode;
		public List<AnimationState> states = new List<AnimationState>();
		private readonly List<string> queued = new List<string>();
		private float lastUpdate = -1f;

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in states)
				{
					if (s.name == name) return s;
				}
				return null;
			}
		}

		public void AddClip(AnimationClip newClip, string newName)
		{
			AnimationState s = this[newName];
			if (s == null)
			{
				s = new AnimationState { name = newName };
				states.Add(s);
			}
			s.clip = newClip;
			s.wrapMode = newClip.wrapMode;
		}

		private WrapMode Wrap(AnimationState s)
		{
			if (s.wrapMode != WrapMode.Default) return s.wrapMode;
			return wrapMode;
		}

		/// <summary>Advances the clocks of the playing states to the current game time.</summary>
		private void Advance()
		{
			// The clocks move only when isPlaying, IsPlaying, Play or PlayQueued calls this, not
			// every frame as in Unity, so a queued clip starts at the first such call after the
			// others have ended, with its time counted from that call.
			float now = Time.time;
			if (lastUpdate >= 0f)
			{
				foreach (AnimationState s in states)
				{
					if (!s.playing) continue;
					s.time += (now - lastUpdate) * s.speed;
					WrapMode w = Wrap(s);
					if (w != WrapMode.Loop && w != WrapMode.ClampForever && s.time >= s.length) s.playing = false;
				}
			}
			lastUpdate = now;
			if (queued.Count > 0 && !states.Exists(s => s.playing))
			{
				string next = queued[0];
				queued.RemoveAt(0);
				Play(next);
			}
		}

		public bool isPlaying
		{
			get
			{
				Advance();
				return states.Exists(s => s.playing);
			}
		}

		public bool IsPlaying(string name)
		{
			Advance();
			AnimationState s = this[name];
			return s != null && s.playing;
		}

		public bool Play() { return clip != null && Play(clip.name); }

		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

		public bool Play(string animation, PlayMode mode)
		{
			Advance();
			AnimationState s = this[animation];
			if (s == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState other in states)
			{
				if (mode == PlayMode.StopAll || other.layer == s.layer) other.playing = false;
			}
			s.time = 0f;
			s.playing = true;
			return true;
		}

		public void CrossFade(string animation) { Play(animation); }

		/// <summary>
		/// fadeLength is ignored in this stub, so the clip switches at once with no blend, unlike
		/// Unity, which fades over that many seconds.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

		/// <summary>Plays the clip once every other clip has ended (at once when none plays).</summary>
		public AnimationState PlayQueued(string animation)
		{
			if (this[animation] == null) return null;
			queued.Add(animation);
			Advance();
			return this[animation];
		}

		public AnimationState CrossFadeQueued(string animation) { return PlayQueued(animation); }

		public void Stop()
		{
			queued.Clear();
			foreach (AnimationState s in states) s.playing = false;
		}

		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s != null) s.playing = false;
		}

		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
	}
}
