// Stand-in for the Unity engine, written for this project's scripts: legacy animation as state only (no poses).
// A state is made on first use by name (length 1 s, WrapMode.Once). PlayerLoop.Step advances the time of
// playing states by deltaTime * speed; a state that does not loop (Loop, PingPong, ClampForever) stops and
// rewinds when its time reaches its length. Queued states start when nothing else plays.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		List<AnimationState> queue = new List<AnimationState>();

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public AnimationCullingType cullingType { get; set; }

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s))
				{
					s = new AnimationState(name);
					states.Add(name, s);
				}
				return s;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in states.Values)
					if (s.enabled) return true;
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState s;
			return states.TryGetValue(name, out s) && s.enabled;
		}

		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }

		/// <summary>Starts the state (it does not rewind if already playing) and stops the others in its layer, or all.</summary>
		public bool Play(string name, PlayMode mode)
		{
			AnimationState state = this[name];
			foreach (AnimationState s in states.Values)
				if (s != state && (mode == PlayMode.StopAll || s.layer == state.layer)) StopState(s);
			if (clip == null) clip = state.clip;
			state.enabled = true;
			state.weight = 1f;
			return true;
		}

		/// <summary>Plays at once (fading is not modelled).</summary>
		public void CrossFade(string name, float fadeLength) { Play(name); }

		/// <summary>Plays the state at the target weight without stopping others.</summary>
		public void Blend(string name, float targetWeight, float fadeLength)
		{
			AnimationState state = this[name];
			state.enabled = true;
			state.weight = targetWeight;
		}

		public AnimationState PlayQueued(string name, QueueMode queue)
		{
			AnimationState state = this[name];
			if (queue == QueueMode.PlayNow || !isPlaying) Play(name);
			else this.queue.Add(state);
			return state;
		}

		public void Stop(string name)
		{
			AnimationState s;
			if (states.TryGetValue(name, out s)) StopState(s);
		}

		public void Rewind(string name) { this[name].time = 0f; }

		static void StopState(AnimationState s)
		{
			s.enabled = false;
			s.time = 0f;
		}

		internal void Advance(float dt)
		{
			foreach (AnimationState s in states.Values)
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				if (s.time >= s.length && s.wrapMode != WrapMode.Loop && s.wrapMode != WrapMode.PingPong && s.wrapMode != WrapMode.ClampForever)
					StopState(s);
			}
			if (queue.Count > 0 && !isPlaying)
			{
				AnimationState next = queue[0];
				queue.RemoveAt(0);
				Play(next.name);
			}
		}

		internal override void Cloned()
		{
			Dictionary<string, AnimationState> copy = new Dictionary<string, AnimationState>();
			foreach (KeyValuePair<string, AnimationState> kv in states) copy.Add(kv.Key, kv.Value.Copy());
			states = copy;
			queue = new List<AnimationState>();
		}
	}

	public sealed class AnimationState
	{
		internal AnimationState(string name)
		{
			this.name = name;
			clip = new AnimationClip { name = name };
		}

		internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }

		internal readonly AnimationClip clip;
		public string name { get; private set; }
		public float speed { get; set; } = 1f;
		public int layer { get; set; }
		public float time { get; set; }
		public float length { get; set; } = 1f;
		public WrapMode wrapMode { get; set; } = WrapMode.Once;
		public bool enabled { get; set; }
		public float weight { get; set; }
	}

	public sealed class AnimationClip : Object
	{
	}

	public enum AnimationCullingType
	{
		AlwaysAnimate,
		BasedOnRenderers
	}

	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum QueueMode
	{
		CompleteOthers = 0,
		PlayNow = 2
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}
}
