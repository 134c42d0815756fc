// Stand-in for UnityEngine's animation, audio, particle and physics components: plain state that
// advances with the stand-in's frames (Engine.FrameStep). Nothing is heard or drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum AnimationCullingType { AlwaysAnimate, BasedOnRenderers, BasedOnClipBounds, BasedOnUserBounds }

	public class AnimationClip : Object
	{
		public float length = 1f;
		public float frameRate = 30f;
		public WrapMode wrapMode;
		public AnimationEvent[] events = new AnimationEvent[0];
		public void AddEvent(AnimationEvent evt) { events = events.Concat(new[] { evt }).ToArray(); }
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public float speed = 1f, time, weight;
		public bool enabled;
		public WrapMode wrapMode;
		public float length { get { return clip != null ? clip.length : 0f; } }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
	}

	/// Named clips; Play/CrossFade start one, isPlaying ends when a non-looping clip's time is up.
	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public AnimationClip[] clips = new AnimationClip[0];
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		public AnimationCullingType cullingType = AnimationCullingType.AlwaysAnimate;
		[NonSerialized] Dictionary<string, AnimationState> m_States;
		[NonSerialized] readonly List<string> m_Queue = new List<string>();
		/// Every clip started, in order, for the host and tests.
		[NonSerialized] public readonly List<string> Played = new List<string>();

		Dictionary<string, AnimationState> States
		{
			get
			{
				if (m_States == null)
				{
					m_States = new Dictionary<string, AnimationState>();
					foreach (AnimationClip c in clips.Concat(new[] { clip }).Where(c => c != null)) AddClip(c, c.name);
				}
				return m_States;
			}
		}
		public void AddClip(AnimationClip c, string newName)
		{
			States[newName] = new AnimationState { clip = c, name = newName, wrapMode = c.wrapMode };
		}
		public AnimationState this[string name] { get { AnimationState s; return States.TryGetValue(name, out s) ? s : null; } }
		public IEnumerator GetEnumerator() { return States.Values.ToList().GetEnumerator(); }
		public int GetClipCount() { return States.Count; }
		public AnimationClip GetClip(string name) { var s = this[name]; return s != null ? s.clip : null; }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState s = this[animation];
			if (s == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			foreach (AnimationState o in States.Values) o.enabled = false;
			s.enabled = true; s.time = 0f; s.weight = 1f;
			m_Queue.Clear();
			Played.Add(animation);
			EnsureTicking();
			return true;
		}
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation); }
		public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers); }
		public AnimationState PlayQueued(string animation, QueueMode queue)
		{
			if (queue == QueueMode.PlayNow || !isPlaying) { Play(animation); return this[animation]; }
			m_Queue.Add(animation);
			return this[animation];
		}
		public void Stop() { foreach (AnimationState s in States.Values) s.enabled = false; m_Queue.Clear(); }
		public void Stop(string name) { var s = this[name]; if (s != null) s.enabled = false; }
		public void Rewind() { foreach (AnimationState s in States.Values) s.time = 0f; }
		public void Sample() { }
		public bool isPlaying { get { return States.Values.Any(s => s.enabled); } }
		public bool IsPlaying(string name) { var s = this[name]; return s != null && s.enabled; }

		[NonSerialized] bool m_Ticking;
		void EnsureTicking() { if (!m_Ticking) { m_Ticking = true; Engine.FrameStep += Tick; } }
		void Tick()
		{
			if (m_Destroyed) { Engine.FrameStep -= Tick; return; }
			if (!enabled || !gameObject.activeInHierarchy) return;
			foreach (AnimationState s in States.Values.Where(x => x.enabled).ToList())
			{
				s.time += Time.deltaTime * s.speed;
				WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) continue;
				if (s.time >= s.length)
				{
					s.enabled = false;
					if (m_Queue.Count > 0) { string next = m_Queue[0]; m_Queue.RemoveAt(0); var q = new List<string>(m_Queue); Play(next); m_Queue.AddRange(q); }
				}
			}
		}
	}

	public sealed class AnimationEvent
	{
		public string functionName = "", stringParameter = "";
		public float floatParameter, time;
		public int intParameter;
		public Object objectReferenceParameter;
		public SendMessageOptions messageOptions;
	}

	public class RuntimeAnimatorController : Object { }

	/// Parameters by name or hash, speed, and the state last played.
	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;
		public bool applyRootMotion;
		[NonSerialized] readonly Dictionary<int, object> m_Params = new Dictionary<int, object>();
		[NonSerialized] public int playingHash;
		public static int StringToHash(string name)
		{
			unchecked { int h = (int)2166136261; foreach (char c in name) h = (h ^ c) * 16777619; return h; }
		}
		public void SetBool(string name, bool value) { m_Params[StringToHash(name)] = value; }
		public void SetBool(int id, bool value) { m_Params[id] = value; }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public bool GetBool(int id) { object v; return m_Params.TryGetValue(id, out v) && v is bool && (bool)v; }
		public void SetFloat(string name, float value) { m_Params[StringToHash(name)] = value; }
		public float GetFloat(string name) { object v; return m_Params.TryGetValue(StringToHash(name), out v) && v is float ? (float)v : 0f; }
		public void SetInteger(string name, int value) { m_Params[StringToHash(name)] = value; }
		public int GetInteger(string name) { object v; return m_Params.TryGetValue(StringToHash(name), out v) && v is int ? (int)v : 0; }
		public void SetTrigger(string name) { m_Params[StringToHash(name)] = true; }
		public void Play(int stateNameHash) { Play(stateNameHash, -1, 0f); }
		public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, 0f); }
		public void Play(int stateNameHash, int layer, float normalizedTime) { playingHash = stateNameHash; }
		public void Play(string stateName) { playingHash = StringToHash(stateName); }
	}

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class AudioClip : Object
	{
		public float length = 1f;
		public int frequency = 44100, channels = 1, samples = 44100;
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			var c = new AudioClip { samples = lengthSamples, channels = channels, frequency = frequency, length = (float)lengthSamples / frequency };
			c.name = name;
			return c;
		}
		public bool SetData(float[] data, int offsetSamples) { return true; }
		public bool GetData(float[] data, int offsetSamples) { return true; }
	}

	/// Plays its clip for the clip's length (forever when looping); isPlaying follows the clock.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, minDistance = 1f, maxDistance = 500f, panLevel = 1f, time;
		public bool loop, mute, playOnAwake = true;
		public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;
		[NonSerialized] float m_EndTime = -1f;
		[NonSerialized] bool m_Playing;
		/// Every clip started, in order, for the host and tests.
		[NonSerialized] public readonly List<string> Played = new List<string>();

		void Awake() { if (playOnAwake && clip != null) Play(); }
		public void Play() { Play(0UL); }
		public void Play(ulong delay)
		{
			if (clip == null) return;
			m_Playing = true;
			m_EndTime = Time.time + clip.length / Mathf.Max(Mathf.Abs(pitch), 0.01f);
			Played.Add(clip.name);
		}
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
		public void PlayOneShot(AudioClip c, float volumeScale) { if (c != null) Played.Add(c.name); }
		public void Stop() { m_Playing = false; }
		public void Pause() { m_Playing = false; }
		public bool isPlaying { get { return m_Playing && (loop || Time.time < m_EndTime) && gameObject.activeInHierarchy && enabled; } }
	}
	public class AudioListener : Behaviour { public static float volume = 1f; }

	/// Plays (emits while playing), stops, and counts its particles alive for startLifetime.
	public class ParticleSystem : Component
	{
		public float startDelay, startLifetime = 5f, duration = 5f, emissionRate = 10f, startSpeed = 5f, startSize = 1f, playbackSpeed = 1f;
		public bool playOnAwake = true, loop = true, enableEmission = true;
		public Color startColor = Color.white;
		public int maxParticles = 1000;
		[NonSerialized] float m_StartTime = -1f, m_StopTime = -1f;
		[NonSerialized] bool m_Playing, m_Hooked;

		void Awake() { if (playOnAwake) Play(false); }
		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			m_Playing = true; m_StartTime = Time.time + startDelay; m_StopTime = -1f;
			if (withChildren) foreach (ParticleSystem c in Children()) c.Play(false);
		}
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren)
		{
			if (m_Playing) { m_Playing = false; m_StopTime = Time.time; }
			if (withChildren) foreach (ParticleSystem c in Children()) c.Stop(false);
		}
		public void Pause() { Stop(); }
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren)
		{
			m_StartTime = -1f; m_StopTime = -1f;
			if (!m_Playing) m_StartTime = -1f;
			else m_StartTime = Time.time;
			if (withChildren) foreach (ParticleSystem c in Children()) c.Clear(false);
		}
		public void Simulate(float t) { }
		public void Emit(int count) { if (m_StartTime < 0f) m_StartTime = Time.time; if (!m_Playing) m_StopTime = Time.time; }
		IEnumerable<ParticleSystem> Children() { return GetComponentsInChildren<ParticleSystem>(true).Where(p => p != this); }
		public bool isPlaying { get { return m_Playing; } }
		public bool isStopped { get { return !m_Playing && !IsAlive(false); } }
		/// Playing, or particles emitted before the stop still within their lifetime.
		public bool IsAlive() { return IsAlive(true); }
		public bool IsAlive(bool withChildren)
		{
			bool self = m_Playing || (m_StopTime >= 0f && m_StartTime >= 0f && m_StopTime > m_StartTime && Time.time < m_StopTime + startLifetime);
			return self || (withChildren && Children().Any(c => c.IsAlive(false)));
		}
		public int particleCount { get { return m_Playing && enableEmission && Time.time >= m_StartTime ? Mathf.Min(maxParticles, Mathf.CeilToInt((Time.time - m_StartTime) * emissionRate)) : 0; } }
	}

	/// The legacy emitter: emits between minEmission and maxEmission particles a second while emit is set.
	public class ParticleEmitter : Component
	{
		public bool emit = true, enabled = true, useWorldSpace = true;
		public float minEmission = 10f, maxEmission = 10f, minEnergy = 1f, maxEnergy = 1f, minSize = 1f, maxSize = 1f;
		public Vector3 worldVelocity, localVelocity;
		[NonSerialized] int m_Count;
		public int particleCount { get { return m_Count; } }
		public void Emit() { m_Count += Mathf.RoundToInt(minEmission); }
		public void Emit(int count) { m_Count += count; }
		public void ClearParticles() { m_Count = 0; }
	}
	public class ParticleAnimator : Component { public bool autodestruct, doesAnimateColor; public Vector3 force, rndForce; public float damping = 1f; }
	public class ParticleRenderer : Renderer { }

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public Bounds bounds { get { Vector3 s = transform.lossyScale; return new Bounds(transform.TransformPoint(LocalCenter()), Vector3.Scale(LocalSize(), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)))); } }
		internal virtual Vector3 LocalCenter() { return Vector3.zero; }
		internal virtual Vector3 LocalSize() { return Vector3.one; }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override Vector3 LocalCenter() { return center; }
		internal override Vector3 LocalSize() { return size; }
	}
	public class SphereCollider : Collider { public Vector3 center; public float radius = 0.5f; internal override Vector3 LocalSize() { return Vector3.one * radius * 2f; } }
	public class CapsuleCollider : Collider { public Vector3 center; public float radius = 0.5f, height = 2f; }
	public class MeshCollider : Collider { }
	public class Rigidbody : Component { public bool isKinematic, useGravity = true; public Vector3 velocity; }

	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	/// Moves its transform; grounded when a move ends on or below the ground plane (y = 0), where it stays.
	public class CharacterController : Collider
	{
		public float height = 2f, radius = 0.5f, slopeLimit = 45f, stepOffset = 0.3f;
		public Vector3 center;
		[NonSerialized] bool m_Grounded;
		public bool isGrounded { get { return m_Grounded; } }
		public Vector3 velocity { get; private set; }
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 p = transform.position + motion;
			m_Grounded = p.y <= 0f;
			if (m_Grounded) p.y = 0f;
			velocity = Time.deltaTime > 0f ? (p - transform.position) / Time.deltaTime : Vector3.zero;
			transform.position = p;
			return m_Grounded ? CollisionFlags.Below : CollisionFlags.None;
		}
		public bool SimpleMove(Vector3 speed) { Move((speed + Vector3.down * 9.81f) * Time.deltaTime); return m_Grounded; }
	}
}
