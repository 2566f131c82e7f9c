// Part of the engine stand-in (stubs/UnityEngine): a plain replacement for Unity's legacy Animation component, written from the project's calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	// Plays clips by name: each frame the playing states advance by deltaTime * speed and, unless they
	// loop or clamp, stop (rewound) when they pass either end. Nothing is animated: clips have no curves.
	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public WrapMode wrapMode;
		List<AnimationState> m_states = new List<AnimationState>();

		public AnimationState this[string name] {
			get {
				foreach (AnimationState s in m_states) {
					if (s.name == name) {
						return s;
					}
				}
				return null;
			}
		}

		public bool isPlaying {
			get { return m_states.Exists(s => s.enabled); }
		}

		public bool IsPlaying(string name) {
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		public AnimationClip GetClip(string name) {
			AnimationState s = this[name];
			return s != null ? s.clip : null;
		}

		public void AddClip(AnimationClip clip, string newName) {
			AnimationState s = this[newName];
			if (s == null) {
				s = new AnimationState();
				s.name = newName;
				m_states.Add(s);
			}
			s.clip = clip;
		}

		public bool Play() {
			if (clip == null) {
				return false;
			}
			if (this[clip.name] == null) {
				AddClip(clip, clip.name);
			}
			return Play(clip.name);
		}

		// Stops the other states; a stopped state with negative speed and time 0 starts from its end.
		public bool Play(string animation) {
			AnimationState p = this[animation];
			if (p == null) {
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState s in m_states) {
				if (s != p) {
					Halt(s);
				}
			}
			if (!p.enabled && p.speed < 0f && p.time <= 0f) {
				p.time = p.length;
			}
			p.enabled = true;
			p.weight = 1f;
			return true;
		}

		public void Stop() {
			foreach (AnimationState s in m_states) {
				Halt(s);
			}
		}

		public void Stop(string name) {
			AnimationState s = this[name];
			if (s != null) {
				Halt(s);
			}
		}

		static void Halt(AnimationState s) {
			s.enabled = false;
			s.time = 0f;
		}

		public IEnumerator GetEnumerator() {
			return m_states.ToArray().GetEnumerator();
		}

		internal override void OnEngineUpdate() {
			foreach (AnimationState s in m_states) {
				if (!s.enabled) {
					continue;
				}
				s.time += Time.deltaTime * s.speed;
				WrapMode m = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				bool ended = s.speed >= 0f ? s.time >= s.length : s.time <= 0f;
				if (!ended || m == WrapMode.Loop || m == WrapMode.PingPong) {
					continue;
				}
				if (m == WrapMode.ClampForever) {
					s.time = Mathf.Clamp(s.time, 0f, s.length);
				} else {
					Halt(s);
				}
			}
		}
	}
}
