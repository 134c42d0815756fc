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
			// A clip already playing goes on from where it is.
			bool started = !s.enabled;
			// Every state stops whatever the mode, while Unity's StopSameLayer stops only states
			// on the same layer.
			foreach (AnimationState o in States.Values) o.enabled = false;
			s.enabled = true; s.weight = 1f;
			if (started) { s.time = 0f; Played.Add(animation); }
			m_Queue.Clear();
			EnsureTicking();
			return true;
		}
		/// <summary>
		/// Switches at once, ignoring fadeLength and mode, where Unity blends over fadeLength.
		/// </summary>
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
		/// <summary>
		/// Times are kept here, while Unity's Stop also rewinds the stopped animations.
		/// </summary>
		public void Stop() { foreach (AnimationState s in States.Values) s.enabled = false; m_Queue.Clear(); }
		public void Stop(string name) { var s = this[name]; if (s != null) s.enabled = false; }
		public void Rewind() { foreach (AnimationState s in States.Values) s.time = 0f; }
		public void Sample() { }
		public bool isPlaying { get { return States.Values.Any(s => s.enabled); } }
		public bool IsPlaying(string name) { var s = this[name]; return s != null && s.enabled; }

		[NonSerialized] bool m_Ticking;
		void EnsureTicking() { if (!m_Ticking) { m_Ticking = true; Engine.FrameStep += Tick; } }
		/// <summary>
		/// Clip events are never sent here, while Unity calls each event's function as the clip
		/// passes its time.
		/// </summary>
		void Tick()
		{
			if (m_Destroyed || gameObject.m_Destroyed) { Engine.FrameStep -= Tick; m_Ticking = false; return; }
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
		/// <summary>
		/// This FNV-1a hash gives other numbers than Unity's StringToHash, so hash values copied
		/// from Unity differ from those computed here.
		/// </summary>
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
		/// <summary>
		/// The trigger stays true until it is overwritten, while Unity clears a trigger once a
		/// transition uses it.
		/// </summary>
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
	}

	/// Plays its clip for the clip's length (forever when looping), with playOnAwake each time it is enabled; isPlaying follows the clock.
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

		void OnEnable() { if (playOnAwake && clip != null) Play(); }
		public void Play() { Play(0UL); }
		/// <summary>
		/// The delay is ignored and play starts at once, while Unity first waits that many samples.
		/// </summary>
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

	/// Plays (emits from startDelay on, for duration unless looping; with playOnAwake each time its object becomes active), stops,
	/// and counts its particles alive for startLifetime.
	public class ParticleSystem : Component
	{
		public float startDelay, startLifetime = 5f, duration = 5f, emissionRate = 10f, startSpeed = 5f, startSize = 1f, playbackSpeed = 1f;
		public bool playOnAwake = true, loop = true, enableEmission = true;
		public Color startColor = Color.white;
		public int maxParticles = 1000;
		[NonSerialized] float m_StartTime = -1f, m_StopTime = -1f;
		[NonSerialized] bool m_Playing;

		void OnEnable() { if (playOnAwake) Play(false); }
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
		/// <summary>
		/// Stops emitting and lets the particles die out, while Unity's Pause freezes them in
		/// place.
		/// </summary>
		public void Pause() { Stop(); }
		public void Clear() { Clear(true); }
		/// Removes the particles alive; a playing system goes on emitting from now.
		public void Clear(bool withChildren)
		{
			if (!m_Playing) { m_StartTime = -1f; m_StopTime = -1f; }
			else m_StartTime = Mathf.Max(m_StartTime, Time.time);
			if (withChildren) foreach (ParticleSystem c in Children()) c.Clear(false);
		}
		/// <summary>
		/// The count is ignored. On a stopped system that had not started, particleCount comes from
		/// emissionRate over a 0.0001 s window, so the default rate of 10 gives ceil(0.001) = 1,
		/// where Unity emits exactly count particles.
		/// </summary>
		public void Emit(int count) { if (m_StartTime < 0f) m_StartTime = Time.time; if (!m_Playing) m_StopTime = Time.time + 1e-4f; }
		IEnumerable<ParticleSystem> Children() { return GetComponentsInChildren<ParticleSystem>(true).Where(p => p != this); }
		float EmitEnd
		{
			get
			{
				float end = m_StopTime >= 0f ? m_StopTime : float.MaxValue;
				return loop ? end : Mathf.Min(end, m_StartTime + duration);
			}
		}
		public bool isPlaying { get { return m_Playing && Time.time < EmitEnd; } }
		public bool isStopped { get { return !isPlaying && !IsAlive(false); } }
		/// Playing, or particles emitted before the end still within their lifetime.
		public bool IsAlive() { return IsAlive(true); }
		public bool IsAlive(bool withChildren)
		{
			bool self = m_StartTime >= 0f && (isPlaying || (EmitEnd > m_StartTime && Time.time < EmitEnd + startLifetime));
			return self || (withChildren && Children().Any(c => c.IsAlive(false)));
		}
		public int particleCount
		{
			get
			{
				if (m_StartTime < 0f || !enableEmission || !gameObject.activeInHierarchy) return 0;
				float alive = Mathf.Min(Time.time, EmitEnd) - Mathf.Max(m_StartTime, Time.time - startLifetime);
				return alive > 0f ? Mathf.Min(maxParticles, Mathf.CeilToInt(alive * emissionRate)) : 0;
			}
		}
	}

	/// The legacy emitter: while emit is set, emits (minEmission + maxEmission) / 2 particles a second (the first at once), each
	/// living maxEnergy seconds; an inactive emitter loses its particles. A ParticleAnimator with autodestruct
	/// destroys the object once all particles it emitted have died.
	public class ParticleEmitter : Component
	{
		public bool emit = true, enabled = true, useWorldSpace = true;
		public float minEmission = 10f, maxEmission = 10f, minEnergy = 1f, maxEnergy = 1f, minSize = 1f, maxSize = 1f;
		public Vector3 worldVelocity, localVelocity;
		[NonSerialized] readonly List<float> m_Deaths = new List<float>();
		[NonSerialized] float m_Due = 1f;
		[NonSerialized] bool m_Hooked, m_Emitted;

		void Awake() { if (!m_Hooked) { m_Hooked = true; Engine.FrameStep += Tick; } }
		void Tick()
		{
			if (m_Destroyed || gameObject.m_Destroyed) { Engine.FrameStep -= Tick; return; }
			m_Deaths.RemoveAll(t => t <= Time.time + 1e-5f);
			if (!enabled || !gameObject.activeInHierarchy) { m_Deaths.Clear(); m_Due = 1f; return; }
			if (emit)
			{
				m_Due += Time.deltaTime * (minEmission + maxEmission) * 0.5f;
				int n = Mathf.FloorToInt(m_Due);
				m_Due -= n;
				Emit(n);
			}
			ParticleAnimator pa = GetComponent<ParticleAnimator>();
			if (pa != null && pa.autodestruct && m_Emitted && m_Deaths.Count == 0) { m_Emitted = false; Object.Destroy(gameObject); }
		}
		public int particleCount { get { return gameObject.activeInHierarchy ? m_Deaths.Count(t => t > Time.time + 1e-5f) : 0; } }
		public void Emit() { Emit(Mathf.RoundToInt(minEmission)); }
		public void Emit(int count) { for (int i = 0; i < count; i++) m_Deaths.Add(Time.time + maxEnergy); if (count > 0) m_Emitted = true; }
		public void ClearParticles() { m_Deaths.Clear(); }
	}
	public class ParticleAnimator : Component { public bool autodestruct, doesAnimateColor; public Vector3 force, rndForce; public float damping = 1f; }
	public class ParticleRenderer : Renderer { }

	/// Colliders on active objects; after each fixed step, OnTriggerEnter/OnTriggerExit(other) go to both objects
	/// when the bounds of a pair with a trigger start or stop overlapping (a pair that loses a member is dropped).
	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		/// <summary>
		/// An axis-aligned box that ignores rotation, so spheres and capsules act as boxes and a
		/// MeshCollider as a unit cube, while Unity's bounds enclose the rotated shape.
		/// </summary>
		public Bounds bounds { get { Vector3 s = transform.lossyScale; return new Bounds(transform.TransformPoint(LocalCenter()), Vector3.Scale(LocalSize(), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)))); } }
		internal virtual Vector3 LocalCenter() { return Vector3.zero; }
		internal virtual Vector3 LocalSize() { return Vector3.one; }

		static Dictionary<long, Collider[]> s_Touching = new Dictionary<long, Collider[]>();
		static Collider() { Engine.FixedStep += CheckTriggers; }
		/// <summary>
		/// No Rigidbody is needed here, and solid pairs get no OnCollisionEnter, while Unity sends
		/// trigger messages only when one of the pair has a Rigidbody.
		/// </summary>
		static void CheckTriggers()
		{
			Collider[] all = FindObjectsOfType(typeof(Collider)).Cast<Collider>().Where(c => c.enabled).OrderBy(c => c.GetInstanceID()).ToArray();
			var now = new Dictionary<long, Collider[]>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
					if ((all[i].isTrigger || all[j].isTrigger) && all[i].bounds.Intersects(all[j].bounds))
						now[((long)all[i].GetInstanceID() << 32) | (uint)all[j].GetInstanceID()] = new[] { all[i], all[j] };
			foreach (var p in now) if (!s_Touching.ContainsKey(p.Key)) Send(p.Value, "OnTriggerEnter");
			foreach (var p in s_Touching) if (!now.ContainsKey(p.Key) && all.Contains(p.Value[0]) && all.Contains(p.Value[1])) Send(p.Value, "OnTriggerExit");
			s_Touching = now;
		}
		static void Send(Collider[] pair, string message)
		{
			pair[0].gameObject.SendMessage(message, pair[1], SendMessageOptions.DontRequireReceiver);
			pair[1].gameObject.SendMessage(message, pair[0], SendMessageOptions.DontRequireReceiver);
		}
	}
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override Vector3 LocalCenter() { return center; }
		internal override Vector3 LocalSize() { return size; }
	}
	public class SphereCollider : Collider
	{
		public Vector3 center; public float radius = 0.5f;
		internal override Vector3 LocalCenter() { return center; }
		internal override Vector3 LocalSize() { return Vector3.one * radius * 2f; }
	}
	public class CapsuleCollider : Collider
	{
		public Vector3 center; public float radius = 0.5f, height = 2f;
		internal override Vector3 LocalCenter() { return center; }
		internal override Vector3 LocalSize() { return new Vector3(radius * 2f, height, radius * 2f); }
	}
	public class MeshCollider : Collider { }
	public class Rigidbody : Component { public bool isKinematic, useGravity = true; public Vector3 velocity; }

	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	/// Moves its transform; grounded when a move ends on or below the ground plane (y = 0), where it stays.
	public class CharacterController : Collider
	{
		public float height = 2f, radius = 0.5f, slopeLimit = 45f, stepOffset = 0.3f;
		public Vector3 center;
		[NonSerialized] bool m_Grounded;
		internal override Vector3 LocalCenter() { return center; }
		internal override Vector3 LocalSize() { return new Vector3(radius * 2f, height, radius * 2f); }
		public bool isGrounded { get { return m_Grounded; } }
		public Vector3 velocity { get; private set; }
		/// <summary>
		/// Only the ground plane stops the move: colliders are passed through, and Sides or Above
		/// never come back. From y = 0.5, a motion of (0, -1, 0) ends at y = 0 and returns Below.
		/// </summary>
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 p = transform.position + motion;
			m_Grounded = p.y <= 0f;
			if (m_Grounded) p.y = 0f;
			velocity = Time.deltaTime > 0f ? (p - transform.position) / Time.deltaTime : Vector3.zero;
			transform.position = p;
			return m_Grounded ? CollisionFlags.Below : CollisionFlags.None;
		}
		/// <summary>
		/// Adds a fixed downward speed of 9.81 rather than gravity that builds up, and keeps
		/// speed.y, which Unity's SimpleMove ignores.
		/// </summary>
		public bool SimpleMove(Vector3 speed) { Move((speed + Vector3.down * 9.81f) * Time.deltaTime); return m_Grounded; }
	}
}
