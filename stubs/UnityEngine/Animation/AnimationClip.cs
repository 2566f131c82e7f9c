// Part of the engine stand-in (stubs/UnityEngine): a plain replacement for Unity's AnimationClip and AnimationState, written from the project's calls.
using System;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	// A clip without curves: a name and a length, which hosts set (new AnimationClip { name = "Open", length = 1f }).
	public class AnimationClip : Object
	{
		public float length { get; set; }
		public bool legacy { get; set; }
	}

	[Serializable]
	public class AnimationState
	{
		public string name;
		public float speed = 1f;
		public float time;
		public bool enabled;
		public float weight;
		public WrapMode wrapMode;

		public AnimationClip clip { get; internal set; }
		public float length { get { return clip != null ? clip.length : 0f; } }
	}
}
