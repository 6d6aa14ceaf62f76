// Engine stand-in (not the real engine): legacy animation as named states whose time advances while playing; clip lengths come from the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		public float length { get; internal set; }
	}

	public class AnimationState
	{
		public string name;
		public float time, speed = 1f, length = 1f;
		public bool enabled;
		public WrapMode wrapMode;

		public float normalizedTime { get { return length > 0 ? time / length : 0; } set { time = value * length; } }

		internal void Advance(float dt)
		{
			time += dt * speed;
			if(wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong) return;
			if(wrapMode == WrapMode.ClampForever) time = Mathf.Clamp(time, 0, length);
			else if(time >= length || time < 0) { enabled = false; time = 0; }
		}
		internal AnimationState Clone() { return (AnimationState)MemberwiseClone(); }
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if(!states.TryGetValue(name, out s)) states[name] = s = new AnimationState { name = name };
				return s;
			}
		}

		// Host side: a clip of this length under this name; returns it so it can be made the default clip.
		internal AnimationClip AddClip(string name, float length)
		{
			this[name].length = length;
			return new AnimationClip { name = name, length = length };
		}

		public bool Play() { return clip != null && Play(clip.name); }
		// Stops the others; a state already playing keeps its time.
		public bool Play(string name)
		{
			AnimationState s = this[name];
			foreach(AnimationState o in states.Values) if(o != s) Stop(o);
			s.enabled = true;
			return true;
		}

		static void Stop(AnimationState s) { s.enabled = false; s.time = 0; }

		void Start() { if(playAutomatically) Play(); }

		void Update()
		{
			foreach(AnimationState s in states.Values) if(s.enabled) s.Advance(Time.deltaTime);
		}

		internal override void AfterClone(Component original)
		{
			states = new Dictionary<string, AnimationState>();
			foreach(KeyValuePair<string, AnimationState> p in ((Animation)original).states) states[p.Key] = p.Value.Clone();
		}
	}
}
