// E1-E7: pools, particles, sound and the art scripts, driven by frames, keys, GUI clicks and animation events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PathologicalGames;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Each test builds its objects in code, moves time forward with Engine.Step and Engine.Run, and
/// checks the results through recorded state such as Played lists, Logged and GUI.Drawn. Static
/// hooks that a test installs are cleared in Dispose so that they can't reach the next test.
/// </summary>
public class EffectsTests : EngineTest
{
	public EffectsTests()
	{
		// The shared ArtParticle pool went with the last test's scene: let DKArtPool create it again.
		typeof(DKArtPool).GetField("_BInit", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
	}

	/// <summary>
	/// Clears each static callback the tests below assign and turns isNeedPlay back on, which E3
	/// and E4 switch off, before the base class tears down the scene; a hook left set would change
	/// later tests in the same run.
	/// </summary>
	public override void Dispose()
	{
		DKGameCallbackFunc.GetAudio = null; DKGameCallbackFunc.GetAudioRoot = null;
		DKGameCallbackFunc.PlayAudio = null; DKGameCallbackFunc.PlayCameraAnimation = null;
		AddAudio.playAudio = null; Eff_Khelben_God_Event.playCamAnim = null;
		AudioSourceManager.isNeedPlay = true;
		base.Dispose();
	}

	/// <summary>
	/// A length of 1 s and the Default wrap mode are what most tests rely on; E5 and E7 pass
	/// shorter or looping clips where timing matters.
	/// </summary>
	static AnimationClip Clip(string name, float length = 1f, WrapMode wrap = WrapMode.Default)
	{
		var c = new AnimationClip { length = length, wrapMode = wrap };
		c.name = name;
		return c;
	}
	static AudioClip Sound(string name, float length = 1f) { var c = new AudioClip { length = length }; c.name = name; return c; }
	/// <summary>
	/// The clip array is assigned directly, so the clips are present on the Animation without
	/// AddClip; the component's Played list records each clip that gets started.
	/// </summary>
	static Animation Anim(GameObject go, params AnimationClip[] clips) { var a = go.AddComponent<Animation>(); a.clips = clips; return a; }
	static Animation Anim(GameObject go, params string[] names) { return Anim(go, names.Select(n => Clip(n)).ToArray()); }
	/// <summary>
	/// The parent is set before the position, so pos is taken as a world position under that parent
	/// rather than as a local one.
	/// </summary>
	static GameObject Go(string name, Vector3 pos = default(Vector3), Transform parent = null)
	{
		var g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.position = pos;
		return g;
	}
	/// <summary>
	/// The MeshRenderer gives the object a renderer whose enabled flag the show and hide handlers
	/// toggle.
	/// </summary>
	static GameObject Mesh(string name) { var g = new GameObject(name); g.AddComponent<MeshRenderer>(); return g; }
	/// <summary>
	/// playOnAwake is turned off so the source only plays when the code under test starts it; E2's
	/// Glow adds its AudioSource plainly because it is meant to play on spawn.
	/// </summary>
	static AudioSource Source(GameObject go) { var s = go.AddComponent<AudioSource>(); s.playOnAwake = false; return s; }
	/// Adds the component with fields set before its Awake, as a scene or prefab would.
	static T AddSet<T>(GameObject go, Action<T> set) where T : Component
	{
		// While the object is inactive, adding the component holds back its Awake and OnEnable;
		// setting the object active again runs them with the fields already filled in. The object
		// is always left active afterwards.
		go.SetActive(false);
		T c = go.AddComponent<T>();
		set(c);
		go.SetActive(true);
		return c;
	}
	/// <summary>
	/// The MainCamera tag lets code that looks up the main camera find this one; camera shakes show
	/// up in the Played list of the returned Animation.
	/// </summary>
	static Animation MainCam(params string[] clips)
	{
		var cam = new GameObject("Main Camera") { tag = "MainCamera" };
		cam.AddComponent<Camera>();
		return Anim(cam, clips);
	}
	static GameObject[] Named(string name)
	{
		// Searches through Transforms because every GameObject has one; names must match exactly,
		// so clones are found as "Name(Clone)".
		return Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Where(t => t.name == name).Select(t => t.gameObject).ToArray();
	}
	/// <summary>
	/// Reads a private instance field for state the scripts don't expose; if no field has that
	/// name, GetField returns null and GetValue throws a NullReferenceException.
	/// </summary>
	static T Field<T>(object o, string name) { return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o); }
	/// <summary>
	/// Compares the length of the difference vector, so the tolerance limits the whole error and
	/// not each axis separately.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f) { Assert.True((expected - actual).magnitude < tolerance, expected + " != " + actual); }
	/// <summary>
	/// Queues one click at GUI coordinates and steps one frame, so OnGUI handlers see it during
	/// that frame.
	/// </summary>
	static void Click(float x, float y) { GUI.PendingClick = new Vector2(x, y); Engine.Step(); }

	// ---- E1 ----
	[Fact]
	public void E1_ArtPoolSpawnsWithListenerAndRegisterAndReusesAfterDespawn()
	{
		var prefab = Go("Spark");
		Source(prefab);
		// The prefab has an AudioSource. The clone is expected back under the ArtParticle pool's
		// transform, at the requested position, with both a DKParticleListen and a
		// DKAudioSourceRegister added.
		GameObject a = DKArtPool.Instantiate(prefab, new Vector3(1, 2, 3), Quaternion.identity);
		Assert.Equal("Spark(Clone)", a.name);
		Near(new Vector3(1, 2, 3), a.transform.position);
		Assert.Same(PoolManager.Pools["ArtParticle"].transform, a.transform.parent);
		Assert.NotNull(a.GetComponent<DKParticleListen>());
		Assert.NotNull(a.GetComponent<DKAudioSourceRegister>());

		// Despawn after 0.5 s: at 0.4 s the clone is still active, at 0.6 s it is deactivated, and
		// the next Instantiate of the same prefab must return this very object.
		DKArtPool.Destroy(a, 0.5f);
		Engine.Run(0.4f);
		Assert.True(a.activeSelf);
		Engine.Run(0.2f);
		Assert.False(a.activeSelf);
		Assert.Same(a, DKArtPool.Instantiate(prefab, Vector3.zero, Quaternion.identity));
		Assert.True(a.activeSelf);
		// Reusing the object must not add a second listener.
		Assert.Single(a.GetComponents<DKParticleListen>());

		// An object the pool never spawned gets the listener, and the pool says it isn't its own.
		var stray = Go("Stray");
		// A zero delay still takes one frame to act.
		DKArtPool.Destroy(stray, 0f);
		Engine.Step();
		Assert.NotNull(stray.GetComponent<DKParticleListen>());
		Assert.True(Logged("Stray hasn't been spawned"));
	}

	[Fact]
	public void E1_DestroyTimeRegistersOnlyTheSceneOriginalAndDespawnsOnTime()
	{
		var smoke = Go("Smoke");
		// DKDestroyTime on a scene object registers that object with the ArtParticle pool after
		// one frame. The plain Object.Instantiate copy is not registered, so the pool holds a
		// single prefab pool.
		smoke.AddComponent<DKDestroyTime>().time = 1f;
		var plain = (GameObject)Object.Instantiate(smoke);
		Engine.Step();
		SpawnPool pool = PoolManager.Pools["ArtParticle"];
		Assert.Single(pool.prefabPools);
		Assert.True(pool.IsSpawned(smoke.transform));
		Assert.False(pool.IsSpawned(plain.transform));

		// A copy made through DKArtPool joins the same prefab pool instead of starting a second
		// one.
		GameObject copy = DKArtPool.Instantiate(smoke, Vector3.one, Quaternion.identity);
		Assert.Equal("Smoke(Clone)", copy.name);
		Engine.Step();
		Assert.Single(pool.prefabPools);
		Assert.True(pool.IsSpawned(copy.transform));

		// With time 1, the original is still active at 0.9 s and despawned at 1.0 s; the copy,
		// made one frame later, is expected to be despawned by then as well.
		Engine.Run(0.9f);
		Assert.True(smoke.activeSelf);
		Engine.Run(0.1f);
		Assert.False(smoke.activeSelf);
		Assert.False(copy.activeSelf);
		// The despawned scene original is the instance handed out next.
		Assert.Same(smoke, DKArtPool.Instantiate(smoke, Vector3.zero, Quaternion.identity));
	}

	[Fact]
	public void E1_PartObjPoolPrefillsAndStartsFromConfig()
	{
		var bolt = Go("Bolt");
		var arrow = Go("Arrow");
		// Three entries are given: Bolt with 3, Arrow with 3 but LimitNum 2, and one without a
		// prefab. The pool should end up holding 3 Bolt and 2 Arrow clones, all inactive, and the
		// empty entry should add nothing.
		AddSet<PartObjPool>(Go("Pools"), p =>
		{
			p.poolName = "Ammo";
			p.ObjLst.Add(new DKPartObjPoolItem { Prefab = bolt, Number = 3 });
			p.ObjLst.Add(new DKPartObjPoolItem { Prefab = arrow, Number = 3, LimitNum = 2 });
			p.ObjLst.Add(new DKPartObjPoolItem { Number = 3 });
		});
		SpawnPool ammo = PoolManager.Pools["Ammo"];
		Transform[] kept = ammo.transform.Cast<Transform>().ToArray();
		Assert.Equal(3, kept.Count(t => t.name == "Bolt(Clone)"));
		Assert.Equal(2, kept.Count(t => t.name == "Arrow(Clone)"));
		Assert.All(kept, t => Assert.False(t.gameObject.activeSelf));
		// Spawn draws from the prefilled clones instead of creating a new one.
		Assert.Contains(ammo.Spawn(bolt.transform), kept);

		// In the config form, counts pair with the prefabs by index: bolt gets 2 and the null
		// prefab's 5 yields nothing, hence 2 children. The pool name comes from the "pool" entry,
		// and the pool carries a DontDestroy component.
		PartObjPool.CreatePartObjPool(new[] { bolt, null }, new Dictionary<string, string[]> { { "counts", new[] { "2", "5" } }, { "pool", new[] { "Cfg" } } });
		SpawnPool cfg = PoolManager.Pools["Cfg"];
		Assert.NotNull(cfg.GetComponent<DontDestroy>());
		Assert.Equal(2, cfg.transform.childCount);
		// After 0.6 s, no object named runtimePartObjPool is left in the scene.
		Engine.Run(0.6f);
		Assert.Empty(Named("runtimePartObjPool"));
	}

	// ---- E2 ----
	[Fact]
	public void E2_ParticleExStopsOnAwakeAndRestartsAfterEffectDelay()
	{
		var fx = Go("Fx");
		// The effect has a legacy emitter set to autodestruct with a 0.5 s EffectDelay, a
		// ParticleSystem that plays from the start, and an Animation that culls based on
		// renderers.
		var emitter = Go("Sparks", Vector3.zero, fx.transform).AddComponent<ParticleEmitter>();
		var animator = emitter.gameObject.AddComponent<ParticleAnimator>();
		animator.autodestruct = true;
		emitter.gameObject.AddComponent<EffectDelay>().delay = 0.5f;
		var flame = Go("Flame", Vector3.zero, fx.transform).AddComponent<ParticleSystem>();
		Animation anim = Anim(fx, "spin");
		anim.cullingType = AnimationCullingType.BasedOnRenderers;
		Assert.True(flame.isPlaying);

		// Adding DKParticleEx should stop everything on Awake: emission off, autodestruct cleared,
		// and the system stopped with playOnAwake off and a startDelay of 0.01.
		fx.AddComponent<DKParticleEx>();
		Assert.False(emitter.emit);
		Assert.False(animator.autodestruct);
		Assert.False(flame.isPlaying || flame.playOnAwake);
		Assert.Equal(0.01f, flame.startDelay);

		// StartParticle switches culling to AlwaysAnimate. The system plays at once, while the
		// emitter waits out its 0.5 s delay: still off at 0.4 s, on with particles at 0.6 s.
		fx.SendMessage("StartParticle");
		Assert.Equal(AnimationCullingType.AlwaysAnimate, anim.cullingType);
		Engine.Run(0.4f);
		Assert.False(emitter.emit);
		Assert.True(flame.isPlaying);
		Engine.Run(0.2f);
		Assert.True(emitter.emit);
		Assert.True(emitter.particleCount > 0);

		// Deactivating the effect should stop emission, kill the system and restore the original
		// culling type.
		fx.SetActive(false);
		Engine.Run(0.1f);
		Assert.False(emitter.emit);
		Assert.False(flame.IsAlive());
		Assert.Equal(AnimationCullingType.BasedOnRenderers, anim.cullingType);
	}

	[Fact]
	public void E2_ParticleListenRestartsEmissionOnEverySpawn()
	{
		var prefab = Go("Burst");
		Go("E", Vector3.zero, prefab.transform).AddComponent<ParticleEmitter>();
		prefab.AddComponent<DKParticleEx>();
		// The spawned clone starts with emission off and turns it on within 0.2 s.
		GameObject a = DKArtPool.Instantiate(prefab, Vector3.zero, Quaternion.identity);
		var e = a.GetComponentInChildren<ParticleEmitter>();
		Assert.False(e.emit);
		Engine.Run(0.2f);
		Assert.True(e.emit);
		Assert.True(e.particleCount > 0);

		// Despawning clears the particles. Emission is then forced off by hand, so the check after
		// reuse shows that the spawn itself turned it back on.
		DKArtPool.Destroy(a, 0f);
		Engine.Step();
		Assert.False(a.activeSelf);
		Assert.Equal(0, e.particleCount);
		e.emit = false;
		Assert.Same(a, DKArtPool.Instantiate(prefab, Vector3.zero, Quaternion.identity));
		Assert.True(e.emit);

		// Without DKParticleEx, a playOnAwake system and sound play again on every spawn.
		var glow = Go("Glow");
		glow.AddComponent<ParticleSystem>().loop = false;
		glow.AddComponent<AudioSource>().clip = Sound("hum");
		GameObject g = DKArtPool.Instantiate(glow, Vector3.zero, Quaternion.identity);
		// Six seconds lets the non-looping system and the 1 s clip finish first, so isPlaying
		// after reuse shows a fresh start.
		Engine.Run(6f);
		Assert.False(g.GetComponent<ParticleSystem>().isPlaying || g.audio.isPlaying);
		DKArtPool.Destroy(g, 0f);
		Engine.Step();
		Assert.Same(g, DKArtPool.Instantiate(glow, Vector3.zero, Quaternion.identity));
		Assert.True(g.GetComponent<ParticleSystem>().isPlaying && g.audio.isPlaying);
	}

	// ---- E3 ----
	[Fact]
	public void E3_AudioSourceManagerIdsVolumeCloseAndRevert()
	{
		// The three sources have different volumes. A and B get ids through DKAudioSourceRegister
		// and C directly through SaveAudioSource; the ids are expected to be consecutive in that
		// order.
		AudioSource a = Source(Go("A")), b = Source(Go("B")), c = Source(Go("C"));
		a.volume = 0.6f; b.volume = 0.8f; c.volume = 0.5f;
		a.gameObject.AddComponent<DKAudioSourceRegister>();
		b.gameObject.AddComponent<DKAudioSourceRegister>();
		int idC = AudioSourceManager.SaveAudioSource(c);
		int idA = AudioSourceManager.AudioSourceDic.First(p => p.Value == a).Key;
		int idB = AudioSourceManager.AudioSourceDic.First(p => p.Value == b).Key;
		Assert.Equal(new[] { idA + 1, idA + 2 }, new[] { idB, idC });
		Assert.Equal(0.6f, a.volume);

		// SetAudioSourceVolume is private and is reached through reflection. A value of 1.5 clamps
		// every source to 1, and -0.2 clamps ManagerVolume to 0.
		MethodInfo set = typeof(AudioSourceManager).GetMethod("SetAudioSourceVolume", BindingFlags.NonPublic | BindingFlags.Static);
		set.Invoke(null, new object[] { 1.5f, AudioSourceManager.AudioType.NoType });
		Assert.Equal(new[] { 1f, 1f, 1f }, new[] { a.volume, b.volume, c.volume });
		set.Invoke(null, new object[] { -0.2f, AudioSourceManager.AudioType.NoType });
		Assert.Equal(0f, AudioSourceManager.ManagerVolume);

		// Close mutes all three sources. Revert restores only the registered A and B to their own
		// volumes; C, saved without a register, stays at 0.
		AudioSourceManager.CloseAudioSourceVolume();
		Assert.Equal(new[] { 0f, 0f, 0f }, new[] { a.volume, b.volume, c.volume });
		AudioSourceManager.RevertAudioSourceVolume();
		Assert.Equal(new[] { 0.6f, 0.8f, 0f }, new[] { a.volume, b.volume, c.volume });

		// A destroyed register gives its id back; a live id is skipped when counting wraps onto it.
		Object.Destroy(a.gameObject);
		Engine.Step();
		Assert.False(AudioSourceManager.AudioSourceDic.ContainsKey(idA));
		// With totalNumber at idB - 1, counting lands on idB, which is live, then on idC, also
		// live, so the id handed out is idC + 1.
		AudioSourceManager.totalNumber = idB - 1;
		Assert.Equal(idC + 1, AudioSourceManager.SaveAudioSource(Source(Go("D"))));

		// With isNeedPlay off, deactivating and reactivating B is expected to leave its volume at
		// 0.
		AudioSourceManager.isNeedPlay = false;
		b.gameObject.SetActive(false); b.gameObject.SetActive(true);
		Assert.Equal(0f, b.volume);
	}

	// ---- E4 ----
	List<Action> HookAudio(bool deferred, Transform root)
	{
		var pending = new List<Action>();
		DKGameCallbackFunc.GetAudio = (id, cb) => { Action give = () => cb(Sound("s" + id), 0.7f); if (deferred) pending.Add(give); else give(); };
		DKGameCallbackFunc.GetAudioRoot = () => root;
		return pending;
	}

	[Fact]
	public void E4_PlaySoundOnAwakeAndOnEnableUnderTheRightRoot()
	{
		var root = Go("AudioRoot");
		HookAudio(false, root.transform);
		// OnAwake with the horn at x = 3: a child named audio_source is expected under the audio
		// root, at the horn's position, looping, with linear rolloff and the callback's 0.7
		// volume.
		var horn = AddSet<DKPlaySound>(Go("Horn", new Vector3(3, 0, 0)), p => { p.TargetSound = 5; p.Type = DKPlaySound.PlayType.OnAwake; p.IsLoop = true; });
		AudioSource s = root.transform.Find("audio_source").GetComponent<AudioSource>();
		Assert.True(s.isPlaying);
		Assert.Equal("s5", s.clip.name);
		Assert.Equal(0.7f, s.volume);
		Assert.True(s.loop);
		Assert.Equal(AudioRolloffMode.Linear, s.rolloffMode);
		Near(new Vector3(3, 0, 0), s.transform.position);
		AudioSourceManager.CloseAudioSourceVolume();
		AudioSourceManager.RevertAudioSourceVolume();
		Assert.Equal(0.7f, s.volume);   // the register keeps the sound's own volume

		// OnEnable, following its object, with the clip arriving a few frames later.
		List<Action> pending = HookAudio(true, root.transform);
		var bell = Go("Bell");
		AddSet<DKPlaySound>(bell, p => { p.TargetSound = 6; p.IsFllow = true; });
		// Nothing is created while the clip is pending. Once the queued callbacks run, the next
		// frame puts the source under the bell itself, since IsFllow is set.
		Engine.Run(0.1f);
		Assert.Equal(0, bell.transform.childCount);
		pending.ForEach(give => give());
		Engine.Step();
		Assert.Equal("s6", bell.transform.Find("audio_source").audio.clip.name);
		Assert.True(bell.transform.Find("audio_source").audio.isPlaying);

		// Destroying the horn should remove its source from the root within 0.04 s.
		Object.Destroy(horn.gameObject);
		Engine.Run(0.04f);
		Assert.Null(root.transform.Find("audio_source"));
	}

	[Fact]
	public void E4_PlaySoundByActionPrefabRootAndStopWhileLoading()
	{
		var root = Go("AudioRoot");
		HookAudio(false, root.transform);
		var drum = Go("Drum");
		// ByAction plays nothing on Awake, so the drum has no child until PlaySound; PrefabRoot
		// puts the source under the drum itself.
		DKPlaySound p = AddSet<DKPlaySound>(drum, x => { x.TargetSound = 7; x.Type = DKPlaySound.PlayType.ByAction; x.PType = DKPlaySound.ParentType.PrefabRoot; });
		Assert.Equal(0, drum.transform.childCount);
		p.PlaySound();
		AudioSource s = drum.transform.Find("audio_source").audio;
		Assert.True(s.isPlaying);
		AudioSourceManager.CloseAudioSourceVolume();
		AudioSourceManager.RevertAudioSourceVolume();
		Assert.Equal(0.7f, s.volume);
		// After Stop, PlaySound with isNeedPlay off must not restart the sound; the flag is set
		// back for the rest of the test.
		p.Stop();
		Assert.False(s.isPlaying);
		AudioSourceManager.isNeedPlay = false;
		p.PlaySound();
		Assert.False(s.isPlaying);
		AudioSourceManager.isNeedPlay = true;

		// DefaultRoot plays again after a stop.
		DKPlaySound d = AddSet<DKPlaySound>(Go("Gong"), x => { x.TargetSound = 8; x.Type = DKPlaySound.PlayType.ByAction; });
		d.PlaySound(); d.Stop(); d.PlaySound();
		// Played records each start, so two entries show that Stop didn't block the second
		// PlaySound on the default root.
		Assert.Equal(new[] { "s8", "s8" }, root.transform.Find("audio_source").audio.Played);

		// Stop is called while the clip is still pending. Once the callback delivers, no new
		// source may appear, so the root keeps only Gong's.
		List<Action> pending = HookAudio(true, root.transform);
		DKPlaySound late = AddSet<DKPlaySound>(Go("Late"), x => { x.TargetSound = 9; x.Type = DKPlaySound.PlayType.ByAction; });
		late.PlaySound();
		late.Stop();
		pending.ForEach(give => give());
		Engine.Run(0.1f);
		Assert.Single(root.transform.Cast<Transform>());
	}

	[Fact]
	public void E4_PlayListSounds()
	{
		var root = Go("AudioRoot");
		var ship = Go("Ship");
		DKPlaySound p = ship.AddComponent<DKPlaySound>();
		// Without a GetAudio hook, PlayListSoundEx creates nothing.
		p.PlayListSoundEx(3);
		Assert.Equal(0, ship.transform.childCount);

		HookAudio(false, root.transform);
		// Both calls reuse one child source under the ship, which records s3 twice.
		p.PlayListSoundEx(3);
		p.PlayListSound(3);
		Assert.Equal(1, ship.transform.childCount);
		Assert.Equal(new[] { "s3", "s3" }, ship.transform.GetChild(0).audio.Played);

		var once = Go("Once");
		// Passing true puts the source on the object itself, together with a register. The object
		// is destroyed between 1.4 s and 1.6 s after its 1 s clip starts.
		once.AddComponent<DKPlaySound>().PlayListSoundEx(4, true);
		Assert.True(once.audio.isPlaying);
		Assert.NotNull(once.GetComponent<DKAudioSourceRegister>());
		Engine.Run(1.4f);
		Assert.True(once != null);
		Engine.Run(0.2f);
		Assert.True(once == null);

		// The static variant places a source under the audio root at the given point.
		DKPlaySound.PlayListSoundOnWhere(5, new Vector3(0, 0, 9));
		Transform where = root.transform.Find("audio_source");
		Near(new Vector3(0, 0, 9), where.position);
		Assert.True(where.audio.isPlaying);
		Assert.Equal("s5", where.audio.clip.name);
		Engine.Run(1.6f);   // gone 0.5 s after its 1 s clip
		Assert.Null(root.transform.Find("audio_source"));
	}

	// ---- E5 ----
	[Fact]
	public void E5_AddAudioBothOverloads()
	{
		var player = Go("Voice");
		Source(player);
		var caster = Go("Caster", new Vector3(0, 0, 4));
		var add = caster.AddComponent<AddAudio>();
		add.audioPlayer = player;
		add.maxDistance = 500.9f;
		// Without the playAudio hook, the int overload only logs an error.
		caster.SendMessage("AddAudioPlayer", 3);
		Assert.True(Logged("AddAudioPlayer[3] error, playAudio is null"));

		var calls = new List<string>();
		// The hook receives id, transform, follow, volume and distance. The Distance variant
		// passes maxDistance 500.9 as 500, the plain one passes -1, and once point is set it
		// replaces the caster.
		AddAudio.playAudio = (id, t, follow, volume, dist) => calls.Add(id + " " + t.name + " " + follow + " " + volume + " " + dist);
		caster.SendMessage("AddAudioPlayer", 3);
		caster.SendMessage("AddAudioPlayerDistance", 4);
		add.point = Go("Mouth", new Vector3(0, 2, 0)).transform;
		caster.SendMessage("AddAudioPlayer", 5);
		Assert.Equal(new[] { "3 Caster False -1 -1", "4 Caster False -1 500", "5 Mouth False -1 -1" }, calls);

		// The AudioClip overloads clone the Voice player instead: the plain one at the point (0,
		// 2, 0), the Distance one keeping maxDistance 500.9. Both must play, and a clone must not
		// gain a second register.
		caster.SendMessage("AddAudioPlayer", Sound("roar"));
		caster.SendMessage("AddAudioPlayerDistance", Sound("far"));
		GameObject[] copies = Named("Voice(Clone)");
		Assert.Equal(2, copies.Length);
		AudioSource atMouth = copies.First(c => c.audio.clip.name == "roar").audio, far = copies.First(c => c.audio.clip.name == "far").audio;
		Near(new Vector3(0, 2, 0), atMouth.transform.position);
		Assert.True(atMouth.isPlaying && far.isPlaying);
		Assert.Equal(500.9f, far.maxDistance);
		Assert.Single(atMouth.GetComponents<DKAudioSourceRegister>());
	}

	[Fact]
	public void E5_CharAnimEventSoundsFootstepsVisibilityAndSpawn()
	{
		var ch = Go("Char");
		Source(ch);
		var player = Go("Voice");
		Source(player);
		var dust = Go("Dust");
		var body = Mesh("Body");
		// Adding CharAnimEvent should give the character a DKAudioSourceRegister at once.
		var ev = ch.AddComponent<CharAnimEvent>();
		Assert.NotNull(ch.GetComponent<DKAudioSourceRegister>());
		ev.audio01 = Sound("a1"); ev.audio02 = Sound("a2"); ev.audio08 = Sound("a8");
		ev.playAudio = player; ev.effect01 = dust; ev.obj01 = body;
		ev.footLeft = Go("FootL", new Vector3(-1, 0, 0)); ev.footRight = Go("FootR", new Vector3(1, 0, 0));
		int spawned = 0;
		ev.OnSpawn = () => spawned++;

		// AddAudio 2 plays audio02 on a Voice clone; 9 is expected to create no second clone.
		ch.SendMessage("AddAudio", 2);
		ch.SendMessage("AddAudio", 9);
		GameObject voice = Assert.Single(Named("Voice(Clone)"));
		Assert.Equal(new[] { "a2" }, voice.audio.Played);
		ch.SendMessage("PlayAudio01");
		Assert.Equal(new[] { "a1" }, ch.audio.Played);

		// Foot events 1 and 2 drop a Dust clone at the left and right foot; 3 adds none, so the x
		// values are exactly -1 and 1.
		ch.SendMessage("footEff", 1);
		ch.SendMessage("footEff", 2);
		ch.SendMessage("footEff", 3);
		Assert.Equal(new[] { -1f, 1f }, Named("Dust(Clone)").Select(d => d.transform.position.x).OrderBy(x => x));

		// HideMyself01 and ShowMyself01 toggle the body's renderer; Spawn calls OnSpawn once.
		ch.SendMessage("HideMyself01");
		Assert.False(body.renderer.enabled);
		ch.SendMessage("ShowMyself01");
		Assert.True(body.renderer.enabled);
		ch.SendMessage("Spawn");
		Assert.Equal(1, spawned);
	}

	[Fact]
	public void E5_PointEffectHandlers()
	{
		var eff = Go("Fx");
		var alchemist = Go("Alchemist");
		// The alchemist faces +x after a 90° yaw. The effect under point01 takes the point's
		// position but is expected to face +x like the alchemist, ignoring the point's 30° pitch.
		alchemist.transform.rotation = Quaternion.Euler(0, 90, 0);
		var al = alchemist.AddComponent<AlchemyTest>();
		al.point01 = Go("P1", new Vector3(1, 2, 3));
		al.point01.transform.rotation = Quaternion.Euler(30, 0, 0);
		alchemist.SendMessage("AddEff_Point01", eff);
		Transform fx = al.point01.transform.GetChild(0);
		Near(new Vector3(1, 2, 3), fx.position);
		Near(Vector3.right, fx.forward);

		Animation cam = MainCam("quake");
		var voice = Go("Voice");
		Source(voice);
		var dragon = Go("Dragon");
		var dt = dragon.AddComponent<DragonTest>();
		dt.mouthPoint = Go("Mouth", new Vector3(0, 5, 0), dragon.transform);
		dt.handPointR = Go("HandR", new Vector3(2, 1, 0));
		dt.handPointR.transform.rotation = Quaternion.Euler(0, 0, 45);
		dt.audioPlayer = voice;
		dt.bridge = Go("Bridge"); dt.bridgebroken = Go("Broken"); dt.bridgebroken.SetActive(false);
		// One message each: the shake plays quake on the main camera, the mouth effect is parented
		// to the mouth, and the hand effect stays unparented at the hand with its up still world
		// up despite the 45° roll. The breath plays on a Voice clone, and the bridge swaps to its
		// broken version.
		dragon.SendMessage("CameraShake", "quake");
		dragon.SendMessage("AddMouthEffect", eff);
		dragon.SendMessage("AddHandREffect", eff);
		dragon.SendMessage("AddMouthAudioPlayer", Sound("breath"));
		dragon.SendMessage("BridgeBroken");
		Assert.Equal(new[] { "quake" }, cam.Played);
		Assert.Equal("Fx(Clone)", dt.mouthPoint.transform.GetChild(0).name);
		GameObject atHand = Named("Fx(Clone)").Single(g => g.transform.parent == null);
		Near(new Vector3(2, 1, 0), atHand.transform.position);
		Near(Vector3.up, atHand.transform.up);
		Assert.Equal(new[] { "breath" }, Named("Voice(Clone)").Single().audio.Played);
		Assert.False(dt.bridge.activeSelf);
		Assert.True(dt.bridgebroken.activeSelf);

		var monster = Go("FlameMonster", new Vector3(10, 0, 0));
		Source(monster);
		var fm = monster.AddComponent<FlameMonster_Breath>();
		fm.point = Go("Jaw", new Vector3(10, 3, 0), monster.transform);
		fm.mainCamera = cam.gameObject;
		Engine.Run(1.1f);   // the dragon's quake ends, so the next one starts again
		var far = Go("Far", new Vector3(0, 0, 5));
		// PlayEffect parents a clone to the jaw. PlayEffect1 parents a Far clone under the monster
		// while keeping its world position (0, 0, 5).
		monster.SendMessage("PlayEffect", eff);
		monster.SendMessage("PlayEffect1", far);
		monster.SendMessage("Shake", Clip("quake"));
		monster.SendMessage("AddAudio", Sound("fire"));
		Assert.Equal("Fx(Clone)", fm.point.transform.GetChild(0).name);
		Transform farCopy = monster.transform.Find("Far(Clone)");
		Near(new Vector3(0, 0, 5), farCopy.position);
		Assert.Equal(new[] { "quake", "quake" }, cam.Played);
		Assert.Equal(new[] { "fire" }, monster.audio.Played);

		var shakes = new List<string>();
		// The first ShakeAttack comes before PlayCameraAnimation is hooked and must have no
		// effect, so only the second reaches the list.
		monster.SendMessage("ShakeAttack", "big");
		DKGameCallbackFunc.PlayCameraAnimation = shakes.Add;
		monster.SendMessage("ShakeAttack", "big");
		Assert.Equal(new[] { "big" }, shakes);
	}

	[Fact]
	public void E5_SoundShakeAndSelfDestroyHandlers()
	{
		var god = Go("God", new Vector3(0, 1, 0));
		Source(god).clip = Sound("hymn");
		god.AddComponent<Eff_Khelben_God_Event>();
		var shakes = new List<string>();
		// The first CameraShake comes before playCamAnim is set and is dropped, so only s2 is
		// recorded.
		god.SendMessage("CameraShake", "s1");
		Eff_Khelben_God_Event.playCamAnim = n => { shakes.Add(n); return 1f; };
		god.SendMessage("CameraShake", "s2");
		god.SendMessage("PlayAudio");
		// InsEff places the Halo clone at the god's position (0, 1, 0).
		god.SendMessage("InsEff", Go("Halo"));
		Assert.Equal(new[] { "s2" }, shakes);
		Assert.True(god.audio.isPlaying);
		Near(new Vector3(0, 1, 0), Named("Halo(Clone)").Single().transform.position);

		var caster = Go("Caster");
		Source(caster);
		caster.AddComponent<EffectEvent>().myAudio = new[] { Sound("c0"), Sound("c1") };
		caster.AddComponent<GeneralAnim_Evt>();
		// PlayingAudio 1 plays c1, and ShakeCamera 2 must find a receiver. Index 5 is beyond the
		// two clips and is expected to log an exception.
		caster.SendMessage("PlayingAudio", 1);
		caster.SendMessage("ShakeCamera", 2);
		Assert.Equal(new[] { "c1" }, caster.audio.Played);
		Assert.False(Logged("has no receiver"));
		caster.SendMessage("PlayingAudio", 5);
		Assert.True(Logged("[Exception]"));

		var khelben = Go("Khelben", new Vector3(0, 0, 2));
		var ke = khelben.AddComponent<KhelbenEvnet>();
		var voice = Go("Step");
		Source(voice);
		ke.audioPlayer = voice;
		ke.audio = new[] { Sound("f0"), Sound("f1") };
		ke.effect = new[] { Go("Dust") };
		ke.leftFoot = Go("L", new Vector3(-1, 0, 0)).transform;
		// Khelben's handlers spawn under the ArtParticle pool: the dust at the left foot, the aura
		// at Khelben's position, and a Step clone playing either of the two footstep clips.
		khelben.SendMessage("AddFootStepEffect", 1);
		khelben.SendMessage("AddEffect", Go("Aura"));
		khelben.SendMessage("FootStep");
		Transform pool = PoolManager.Pools["ArtParticle"].transform;
		Near(new Vector3(-1, 0, 0), pool.Find("Dust(Clone)").position);
		Near(new Vector3(0, 0, 2), pool.Find("Aura(Clone)").position);
		AudioSource step = pool.Find("Step(Clone)").audio;
		Assert.True(step.isPlaying && (step.clip.name == "f0" || step.clip.name == "f1"));

		var spark = Go("Spark");
		spark.AddComponent<Eff_AnimationEvent>();
		// DestroyMyself removes the object after one frame.
		spark.SendMessage("DestroyMyself");
		Engine.Step();
		Assert.True(spark == null);
	}

	[Fact]
	public void E5_DragonEventWakesOnceAndDrivesBridgeRoarAndShake()
	{
		MainCam();
		// The bridge meshes aren't assigned to the script, so their names are kept exactly as
		// written.
		GameObject good = Mesh("Birdge_new"), bad = Mesh("Birdge_bad");
		var dragon = Go("Dragon");
		Animation anim = Anim(dragon, Clip("awake", 2f), Clip("idle", 1f, WrapMode.Loop), Clip("roar"));
		var ev = dragon.AddComponent<Dradon_Event>();
		ev.roarEffect = Go("Roar"); ev.roarEffect.AddComponent<ParticleEmitter>();
		ev.roarpoint = Go("RoarPoint"); ev.roarpoint.AddComponent<ParticleEmitter>();
		Engine.Step();

		// BrigBad 1 shows the broken mesh and hides the good one; 2 swaps them back.
		dragon.SendMessage("BrigBad", 1);
		Assert.True(bad.renderer.enabled && !good.renderer.enabled);
		dragon.SendMessage("BrigBad", 2);
		Assert.True(!bad.renderer.enabled && good.renderer.enabled);
		// StartRoar sets the emission maxima to 50 and 40; StopRoar sets them to 0 and 10.
		dragon.SendMessage("StartRoar");
		Assert.Equal(new[] { 50f, 40f }, new[] { ev.roarpoint.particleEmitter.maxEmission, ev.roarEffect.particleEmitter.maxEmission });
		dragon.SendMessage("StopRoar");
		Assert.Equal(new[] { 0f, 10f }, new[] { ev.roarpoint.particleEmitter.maxEmission, ev.roarEffect.particleEmitter.maxEmission });

		// The shake is still running after 0.06 s and stops after one more step.
		dragon.SendMessage("ShakeCamera", 3);
		Engine.Run(0.06f);
		Assert.True(Field<bool>(ev, "cameraShaking"));
		Engine.Step();
		Assert.False(Field<bool>(ev, "cameraShaking"));

		// Two OnPlayerEnter messages must start the awake clip only once, and the "[Error]
		// PlayAnim" line is logged once.
		dragon.SendMessage("OnPlayerEnter", Go("Player"));
		dragon.SendMessage("OnPlayerEnter", Go("Player"));
		Assert.Equal(1, Debug.History.Count(l => l == "[Error] PlayAnim"));
		Assert.Equal(new[] { "awake" }, anim.Played);
		// The 2 s awake clip gives way to the looping idle, roar follows 2 s later, and after 4 s
		// more a shake with shakeTime 200 is running.
		Engine.Run(2.1f);
		Assert.True(anim.IsPlaying("idle"));
		Engine.Run(2f);
		Assert.Equal("roar", anim.Played.Last());
		Engine.Run(4f);
		Assert.True(Field<bool>(ev, "cameraShaking"));
		Assert.Equal(200, Field<int>(ev, "shakeTime"));
		Object.DestroyImmediate(dragon);

		var again = Go("Dragon2");   // the destroyed dragon let the next one wake
		Anim(again, "awake", "idle");
		again.AddComponent<Dradon_Event>();
		again.SendMessage("OnPlayerEnter", Go("Player"));
		// The count reaching 2 shows that the second dragon's wake-up went through.
		Assert.Equal(2, Debug.History.Count(l => l == "[Error] PlayAnim"));
		Object.DestroyImmediate(again);
	}

	[Fact]
	public void E5_HammerEffectsFollowAndExpire()
	{
		var hammer = Go("Hammer");
		var h = hammer.AddComponent<HammerAnimEvent>();
		h.point01 = Go("P1", new Vector3(0, 1, 0), hammer.transform).transform;
		h.point02 = Go("P2", new Vector3(0, 2, 0)).transform;
		h.maxExistTime = 0.5f;
		var eff = Go("Spark");
		// The follow effect is parented to point01, a child of the hammer, so moving the hammer to
		// x = 5 carries it to (5, 1, 0); the other stays at point02. Both are gone after the 0.5 s
		// maxExistTime.
		hammer.SendMessage("AddEff_Point01_Follow", eff);
		hammer.SendMessage("AddEff_Point02", eff);
		GameObject follow = h.point01.GetChild(0).gameObject, still = Named("Spark(Clone)").Single(g => g.transform.parent == null);
		hammer.transform.position = new Vector3(5, 0, 0);
		Near(new Vector3(5, 1, 0), follow.transform.position);
		Near(new Vector3(0, 2, 0), still.transform.position);
		Engine.Run(0.6f);
		Assert.True(follow == null && still == null);

		// A negative maxExistTime keeps the clone alive, and a null effect only logs.
		h.maxExistTime = -1f;
		hammer.SendMessage("AddEff_Point02", eff);
		Engine.Run(1f);
		Assert.Single(Named("Spark(Clone)"));
		hammer.SendMessage("AddEff_Point02", null);
		Assert.True(Logged("but effect is null"));

		var calls = new List<string>();
		// The first AddAudio runs before PlayAudio is hooked and is lost.
		hammer.SendMessage("AddAudio", 4);
		DKGameCallbackFunc.PlayAudio = (id, t, follows, v, d) => calls.Add(id + " " + t.name + " " + follows + " " + v + " " + d);
		hammer.SendMessage("AddAudio", 4);
		Assert.Equal(new[] { "4 Hammer False -1 -1" }, calls);
	}

	[Fact]
	public void E5_OctopusCopiesPlayIdleAndAreDeleted()
	{
		var tentacle = Go("Tentacle");
		Anim(tentacle, Clip("rise"), Clip("idle1", 1f, WrapMode.Loop), Clip("idle2", 1f, WrapMode.Loop));
		// AddSet sets the idle clips before the tentacle's own Octopus_Camera_Event wakes.
		AddSet<Octopus_Camera_Event>(tentacle, o => { o.idleAnim1 = Clip("idle1"); o.idleAnim2 = Clip("idle2"); o.idleAnim3 = Clip("idle1"); });
		var mast = Go("Mast");
		Animation mastAnim = Anim(mast, "fall");
		var black = Go("Black");
		black.AddComponent<MeshRenderer>().material = new Material((Shader)null) { color = Color.black };
		var director = Go("Director");
		var ev = director.AddComponent<Octopus_Camera_Event>();
		ev.oct1 = tentacle; ev.Mast = mast; ev.OctCamera_Black = black;
		ev.point2 = Go("P2", new Vector3(0, 0, 7)).transform;
		var root = Go("AudioRoot");
		HookAudio(false, root.transform);

		// Oct2 and Oct4 each clone the tentacle, and Oct2AudioPlayer 12 plays s12 under the audio
		// root at point2.
		director.SendMessage("Oct2_PlayAnim", Clip("rise"));
		director.SendMessage("Oct4_PlayAnim", Clip("rise"));
		director.SendMessage("Mast_PlayAnim", Clip("fall"));
		director.SendMessage("Oct2AudioPlayer", 12);
		GameObject[] copies = Named("Tentacle(Clone)");
		Assert.Equal(2, copies.Length);
		Assert.Equal(new[] { "fall" }, mastAnim.Played);
		Transform where = root.transform.Find("audio_source");
		Near(new Vector3(0, 0, 7), where.position);
		Assert.Equal("s12", where.audio.clip.name);

		// After the 1 s rise, the first copy should move on to idle2 and keep playing, while the
		// second stops after rise.
		Engine.Run(1.1f);
		Assert.Equal(new[] { "rise", "idle2" }, copies[0].animation.Played);
		Assert.True(copies[0].animation.isPlaying);
		Assert.Equal(new[] { "rise" }, copies[1].animation.Played);
		Assert.False(copies[1].animation.isPlaying);

		// DeleteOct removes both copies and sets the black overlay to transparent white.
		director.SendMessage("DeleteOct");
		Engine.Step();
		Assert.Empty(Named("Tentacle(Clone)"));
		Assert.Equal(new Color(1, 1, 1, 0), black.renderer.material.color);
	}

	[Fact]
	public void E5_EventControllerSwitchesOnlyForLayer8()
	{
		Animation cam = MainCam("shake");
		var zone = Go("Zone");
		// The trigger box is 4 units wide. The player at x = 10 is outside it, and the Npc inside
		// it is on layer 0, so the switch stays off.
		var box = zone.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(4, 4, 4);
		var ec = zone.AddComponent<EventController>();
		var monsters = Go("Monsters");
		monsters.AddComponent<EnvFortressMonsters>().eventController = zone;
		Go("Npc").AddComponent<BoxCollider>();
		var player = Go("Player", new Vector3(10, 0, 0));
		player.layer = 8;
		player.AddComponent<BoxCollider>();
		Engine.Step();
		Assert.False(ec.mySwitch);
		// While the switch is off, EnvFortressMonsters plays no shake.
		monsters.SendMessage("CameraShake", "shake");
		Assert.Empty(cam.Played);

		// At x = 2 the player counts as inside and the shake plays; at x = 5.5 it is outside
		// again.
		player.transform.position = new Vector3(2, 0, 0);
		Engine.Step();
		Assert.True(ec.mySwitch);
		monsters.SendMessage("CameraShake", "shake");
		Assert.Equal(new[] { "shake" }, cam.Played);
		player.transform.position = new Vector3(5.5f, 0, 0);
		Engine.Step();
		Assert.False(ec.mySwitch);
	}

	// ---- E6 ----
	[Fact]
	public void E6_BuffTestAndDragonTestKeys()
	{
		var target = Go("Buffed");
		Animation anim = Anim(target, "begin", "loop", "end");
		var bt = Go("BuffTest").AddComponent<BuffTest>();
		bt.target = target;
		bt.ObjQ = Go("BuffQ");
		// Alpha2 plays loop on the target and Q spawns a BuffQ clone. Holding Q across frames
		// spawns only once, so a release and a new press are needed for the second clone.
		Input.Press(KeyCode.Alpha2);
		Input.Press(KeyCode.Q);
		Engine.Run(0.1f);
		Assert.Equal(new[] { "loop" }, anim.Played);
		Assert.Single(Named("BuffQ(Clone)"));
		Input.Release(KeyCode.Q); Engine.Step();
		Input.Press(KeyCode.Q); Engine.Step();
		Assert.Equal(2, Named("BuffQ(Clone)").Length);
		Input.Release(KeyCode.Q);
		Object.Destroy(bt.gameObject);
		Engine.Step();

		var ch = Go("Rider");
		// Holding W for 1 s and then A for 0.5 s should carry the rider to about (-4, 0, 8),
		// within 0.2.
		Go("Dragon").AddComponent<DragonTest>().character = ch;
		Input.Press(KeyCode.W);
		Engine.Run(1f);
		Input.Release(KeyCode.W);
		Input.Press(KeyCode.A);
		Engine.Run(0.5f);
		Near(new Vector3(-4, 0, 8), ch.transform.position, 0.2f);
	}

	[Fact]
	public void E6_CharacterTestRunClipMouseWalkAndJump()
	{
		var target = Go("Target", new Vector3(0, 0, 20));
		var ch = Go("Char");
		ch.AddComponent<CharacterController>();
		Animation anim = Anim(ch, "run_a", "run_b", "c2", "c3", "c4", "skill_a", "skill_b", "ready_attack_1");
		AddSet<CharacterTest>(ch, c => { c.anim = anim.clips; c.target = target.transform; c.speed = 5f; });
		// With no input, the last clip played at start is ready_attack_1.
		Engine.Run(0.1f);
		Assert.Equal("ready_attack_1", anim.Played.Last());

		// Holding Mouse0 walks toward the target at z = 20 at speed 5, so after 1 s z lies between
		// 4.5 and 5.1.
		Input.Press(KeyCode.Mouse0);
		Engine.Run(1f);
		Assert.Equal("run_b", anim.Played.Last());
		Assert.True(anim["run_b"].time > 0.5f);   // played every frame, the clip runs on
		Assert.InRange(ch.transform.position.z, 4.5f, 5.1f);
		// Q logs and plays run_a; Alpha2 and Alpha1 play skill_b and skill_a.
		Input.Press(KeyCode.Q);
		Engine.Step();
		Assert.True(Logged("[Log] run_a"));
		Assert.Equal("run_a", anim.Played.Last());
		Input.Release(KeyCode.Q);
		Input.Release(KeyCode.Mouse0);
		Input.Press(KeyCode.Alpha2);
		Engine.Step();
		Assert.Equal("skill_b", anim.Played.Last());
		Input.Release(KeyCode.Alpha2);
		Input.Press(KeyCode.Alpha1);
		Engine.Step();
		Assert.Equal("skill_a", anim.Played.Last());
		Input.Release(KeyCode.Alpha1);

		// A single frame of Jump lifts the character above 0.5 within 0.2 s, and 1 s later it is
		// back at exactly 0.
		Input.SetButton("Jump", true);
		Engine.Step();
		Input.SetButton("Jump", false);
		Engine.Run(0.2f);
		Assert.True(ch.transform.position.y > 0.5f);
		Engine.Run(1f);
		Assert.Equal(0f, ch.transform.position.y);
	}

	[Fact]
	public void E6_HunterColumnSwitchesSetsRaisesSkillsAndDropsFollowEffects()
	{
		var h = Go("Hunter");
		h.AddComponent<CharacterController>();
		var ani = h.AddComponent<Animator>();
		var weaponR = Go("WeaponR", Vector3.zero, h.transform).transform;
		var ht = h.AddComponent<Hunter_Test>();
		ht.bodyG = Mesh("b"); ht.headG = Mesh("h"); ht.shouldL = Mesh("sl"); ht.shouldR = Mesh("sr"); ht.weaponG = Mesh("w");
		ht.clawRMesh = Mesh("clawR"); ht.clawLMesh = Mesh("clawL"); ht.crossbowMesh = Mesh("crossbow");
		ht.mouseObj = Go("Cursor").transform; ht.rightWeapon = weaponR; ht.body = h.transform;
		Engine.Step();
		Assert.True(ht.clawRMesh.renderer.enabled && ht.clawLMesh.renderer.enabled && !ht.crossbowMesh.renderer.enabled);
		h.SendMessage("Add_WeaponR_Eff_Follow", Go("Trail"));
		h.SendMessage("Add_Body_Eff_Follow", Go("Glow"));
		GameObject trail = weaponR.GetChild(0).gameObject;

		// The buttons form a column at the right edge, one row per eighth of the screen height;
		// clicking 5 px into a row hits that row's button. The mouse is placed over the column
		// too.
		float x = Screen.width - 5, row = Screen.height / 8;
		Input.mousePosition = new Vector3(x, 10, 0);
		// Row 5 raises skill_5, which drops back within 0.3 s.
		Click(x, row * 5 + 5);
		Assert.True(ani.GetBool("skill_5"));
		Engine.Run(0.3f);
		Assert.False(ani.GetBool("skill_5"));

		// Row 0 switches weapon sets: the claws hide, the crossbow shows, and both follow effects
		// are removed. The button labels drawn in the next frame confirm the new set.
		Click(x, 5);
		Assert.True(ani.GetBool("switch_idle"));
		Assert.True(!ht.clawRMesh.renderer.enabled && ht.crossbowMesh.renderer.enabled);
		Assert.True(trail == null);
		Assert.Empty(Named("Glow(Clone)"));
		Engine.Step();
		Assert.Contains(GUI.Drawn, d => d.StartsWith("Button 瞄准\n skill_6"));
		// Row 7 raises attack_1, which clears within 2.6 s; row 0 then switches back to the claws.
		Click(x, row * 7 + 5);
		Assert.True(ani.GetBool("attack_1"));
		Engine.Run(2.6f);
		Assert.False(ani.GetBool("attack_1"));
		Click(x, 5);
		Assert.False(ani.GetBool("switch_idle"));
		Assert.True(ht.clawRMesh.renderer.enabled);
	}

	[Fact]
	public void E6_KhelbenSkillButtonsMoveEventAndRootPosition()
	{
		var k = Go("Khelben");
		k.AddComponent<CharacterController>();
		Animation anim = Anim(k, Clip("skill_5", 0.5f), Clip("skill_8", 0.5f), Clip("ready_attack_1", 1f, WrapMode.Loop), Clip("ready_attack_2", 1f, WrapMode.Loop), Clip("run_2", 1f, WrapMode.Loop));
		var root = Go("Root", Vector3.zero, k.transform);
		var weapon = Go("Weapon");
		var ks = k.AddComponent<KhelbenSkillTest>();
		ks.mouseObj = Go("Cursor", new Vector3(0, 0, 20)).transform; ks.root = root.transform; ks.weapon = weapon; ks.shield = Mesh("Shield");
		Engine.Step();
		Assert.False(ks.shield.renderer.enabled);

		float x = Screen.width - 5, row = Screen.height / 8;
		Input.mousePosition = new Vector3(x, 10, 0);
		// Row 2 plays skill_5. With the root at local z 2, RPosition is expected to leave Khelben
		// at z -2 and the root at the origin.
		Click(x, row * 2 + 5);
		Assert.True(anim.IsPlaying("skill_5"));
		root.transform.localPosition = new Vector3(0, 0, 2);
		k.SendMessage("RPosition");
		Near(Vector3.zero, root.transform.position);
		Near(new Vector3(0, 0, -2), k.transform.position);
		// The 0.5 s skill_5 clip ends and ready_attack_1 loops.
		Engine.Run(0.6f);
		Assert.True(anim.IsPlaying("ready_attack_1"));

		// MoveEvent 2 keeps Khelben in place for 0.5 s even with Mouse0 held; MoveEvent 1 lets it
		// run toward the cursor at z 20.
		k.SendMessage("MoveEvent", 2);
		Input.mousePosition = new Vector3(10, 10, 0);
		Input.Press(KeyCode.Mouse0);
		Engine.Run(0.5f);
		Assert.Equal(-2f, k.transform.position.z, 3);
		k.SendMessage("MoveEvent", 1);
		Engine.Run(0.5f);
		Assert.True(anim.IsPlaying("run_2"));
		Assert.True(k.transform.position.z > -0.5f);
		Input.Release(KeyCode.Mouse0);

		Input.mousePosition = new Vector3(x, 10, 0);
		// Row 1 shows the shield and rescales the weapon to (0.75, 0.75, 0.7); after the next
		// frame's relabelling, row 3 plays skill_8.
		Click(x, row + 5);
		Assert.True(ks.shield.renderer.enabled);
		Assert.Equal(new Vector3(0.75f, 0.75f, 0.7f), weapon.transform.localScale);
		Engine.Step();
		Assert.Contains(GUI.Drawn, d => d.StartsWith("Button 冲锋\n skill_1"));
		Click(x, row * 3 + 5);
		Assert.True(anim.IsPlaying("skill_8"));
	}

	[Fact]
	public void E6_MageMoveAndRayTestFollowTheMouse()
	{
		var m = Go("Mage");
		m.AddComponent<CharacterController>();
		var ani = m.AddComponent<Animator>();
		var hand = Go("HandR", new Vector3(1, 1, 0), m.transform).transform;
		var mt = m.AddComponent<Mage_Test>();
		mt.fazhangMesh = Mesh("fazhang"); mt.mozhangMesh = Mesh("mozhang"); mt.faqiuMesh = Mesh("faqiu");
		mt.mouseObj = Go("Cursor", new Vector3(20, 0, 0)).transform; mt.rightHand = hand;
		Engine.Step();
		Assert.True(mt.fazhangMesh.renderer.enabled && !mt.mozhangMesh.renderer.enabled && !mt.faqiuMesh.renderer.enabled);
		// Holding Mouse0 for 1 s runs the mage toward the cursor at x = 20, to an x between 3 and
		// 4.
		Input.mousePosition = new Vector3(10, 10, 0);
		Input.Press(KeyCode.Mouse0);
		Engine.Run(1f);
		Assert.True(ani.GetBool("run_1"));
		Assert.InRange(m.transform.position.x, 3f, 4f);
		Input.Release(KeyCode.Mouse0);
		Engine.Step();
		Assert.False(ani.GetBool("run_1"));
		// The hand effect is expected to be removed by Del_WeaponR_Eff_Follow, with the names as
		// they stand.
		m.SendMessage("Add_HandR_Eff_Follow", Go("Orb"));
		GameObject orb = hand.GetChild(0).gameObject;
		m.SendMessage("Del_WeaponR_Eff_Follow");
		Engine.Step();
		Assert.True(orb == null);
		Object.Destroy(m);

		var mover = Go("Mover");
		mover.AddComponent<CharacterController>();
		mover.AddComponent<move>();
		// move turns toward the mouse: the top-right corner gives a yaw of 325 and the bottom-left
		// corner 144, both compared to one decimal place.
		Input.mousePosition = new Vector3(Screen.width - 1, Screen.height - 1, 0);
		Input.Press(KeyCode.Mouse0);
		Engine.Run(0.1f);
		Assert.Equal(325f, mover.transform.eulerAngles.y, 1);
		Input.mousePosition = new Vector3(1, 1, 0);
		Engine.Step();
		Assert.Equal(144f, mover.transform.eulerAngles.y, 1);
		Input.Release(KeyCode.Mouse0);
		Engine.Step();
		Vector3 at = mover.transform.position;
		// Vertical axis 1 for 0.5 s should move the mover about 3 units.
		Input.SetAxis("Vertical", 1f);
		Engine.Run(0.5f);
		Assert.InRange((mover.transform.position - at).magnitude, 2.8f, 3.2f);
		Object.Destroy(mover);

		var eye = Go("Eye");
		eye.AddComponent<Camera>();
		var ray = eye.AddComponent<RayTest>();
		ray.target = Go("Target"); ray.character = Go("Hero", new Vector3(0, 3, 0));
		ray.excursionX = 1f; ray.excursionZ = 2f;
		// Clicking the screen centre should put the target at (1, 3, 12), at the hero's height of
		// 3 and with excursionX 1 and excursionZ 2 included.
		Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
		Input.Press(KeyCode.Mouse0);
		Engine.Run(0.1f);
		Near(new Vector3(1, 3, 12), ray.target.transform.position);
	}

	// ---- E7 ----
	[Fact]
	public void E7_AnimationAndAnimatorSpeeds()
	{
		var a = Go("A");
		Animation an = Anim(a, "fly");
		// AnimSpeed is expected to set the fly speed to a value between 0.1 and 1.1.
		AddSet<AnimSpeed>(a, s => { s.animSpeed_01 = "fly"; s.speed = 1f; });
		Assert.InRange(an["fly"].speed, 0.1f, 1.1f);

		var b = Go("B");
		Animation bn = Anim(b, "walk");
		// speed and animClip are set after AddComponent, so the expected values only appear after
		// the first Step.
		b.AddComponent<AnimationSpeed>().speed = 2f;
		b.GetComponent<AnimationSpeed>().animClip = Clip("walk");
		// C has no Animation, so its AnimationSpeed logs and disables itself; D lacks the swim
		// clip and logs that.
		var c = Go("C").AddComponent<AnimationSpeed>();
		var d = Go("D");
		Anim(d, "walk");
		d.AddComponent<AnimationSpeed>().animClip = Clip("swim");
		var e = Go("E");
		var ator = e.AddComponent<Animator>();
		e.AddComponent<AnimatorSpeed>().speed = 0.25f;
		var light = Go("Light").AddComponent<Animator>();
		var ctrl = light.gameObject.AddComponent<LightAnimatorCtrl>();
		ctrl.DurTimeMin = ctrl.DurTimeMax = 1f;
		Engine.Step();
		Assert.Equal(2f, bn["walk"].speed);
		Assert.False(c.enabled);
		Assert.True(Logged("GameObject has no Animation Component"));
		Assert.True(Logged("does not contain AnimClip swim"));
		Assert.Equal(0.25f, ator.speed);

		// Ship_light plays one frame after start. With DurTimeMin = DurTimeMax = 1, clearing
		// playingHash shows that it doesn't replay by 0.9 s but does by 1.1 s.
		Assert.Equal(0, light.playingHash);
		Engine.Step();
		Assert.Equal(Animator.StringToHash("Ship_light"), light.playingHash);
		light.playingHash = 0;
		Engine.Run(0.9f);
		Assert.Equal(0, light.playingHash);
		Engine.Run(0.2f);
		Assert.Equal(Animator.StringToHash("Ship_light"), light.playingHash);
	}

	[Fact]
	public void E7_DelayedUniqueAndRandomAudio()
	{
		var delayed = Go("Delayed");
		AudioSource ds = Source(delayed);
		ds.clip = Sound("gong");
		delayed.AddComponent<AudioDelay>().timeDelay = 0.5f;
		var timer = Go("Timer");
		var at = timer.AddComponent<AudioTime>();
		at.startDelay = 0.3f; at.audioPlayer = Go("Voice"); Source(at.audioPlayer); at.audioClip = Sound("bell");
		// At 0.4 s the AudioTime clone, with its 0.3 s delay, is playing but the 0.5 s AudioDelay
		// source is not; by 0.6 s it plays.
		Engine.Run(0.4f);
		Assert.Empty(ds.Played);
		Assert.True(Named("Voice(Clone)").Single().audio.isPlaying);
		Engine.Run(0.2f);
		Assert.True(ds.isPlaying);

		// nextTime is static, so it is reset here to keep earlier tests from holding back the
		// first sound.
		typeof(AudioUnique).GetField("nextTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0f);
		Func<Vector3, GameObject> unique = pos =>
		{
			var g = Go("U", pos);
			Source(g).clip = Sound("crack");
			AddSet<AudioUnique>(g, u => u.uniqueTime = 1f);
			return g;
		};
		// Of two sources started together, only the first plays within the 1 s uniqueTime. After
		// 1.1 s a third one still doesn't play, while re-enabling u2 does.
		GameObject u1 = unique(Vector3.right), u2 = unique(Vector3.right);
		Assert.True(u1.audio.isPlaying);
		Assert.Empty(u2.audio.Played);
		Engine.Run(1.1f);
		GameObject u3 = unique(Vector3.zero);
		Assert.Empty(u3.audio.Played);
		u2.SetActive(false); u2.SetActive(true);
		Assert.True(u2.audio.isPlaying);

		var wind = Go("Wind");
		Source(wind).clip = Sound("a", 0.1f);
		var ra = wind.AddComponent<RadomAudio>();
		ra.audioA = Sound("a", 0.1f); ra.audioB = Sound("b", 0.1f);
		// Clips of 0.1 s are picked at random, so about ten plays, between 8 and 12, fit into 1 s.
		Engine.Run(1f);
		Assert.InRange(wind.audio.Played.Count, 8, 12);
		Assert.All(wind.audio.Played, n => Assert.Contains(n, new[] { "a", "b" }));
		Assert.True(wind.audio.isPlaying);
	}

	[Fact]
	public void E7_TimedEffects()
	{
		var buff = Go("Buff");
		Animation anim = Anim(buff, Clip("loop", 0.3f), Clip("end", 0.5f));
		// loop lasts 0.3 s, so by 0.7 s it has started three times, at 0, 0.3 and 0.6 s. After the
		// 1 s time, end plays and loop doesn't return; the object is gone by 2.1 s.
		AddSet<BuffDestroy>(buff, b => b.time = 1f);
		Engine.Run(0.7f);
		Assert.Equal(new[] { "loop", "loop", "loop" }, anim.Played);
		Engine.Run(0.4f);
		Assert.Equal("end", anim.Played.Last());
		Engine.Run(0.6f);
		Assert.Equal("end", anim.Played.Last());   // the loop stays off
		Engine.Run(0.4f);
		Assert.True(buff == null);

		GameObject fx1 = Go("Fx1"), fx2 = Go("Fx2");
		var et = Go("Timeline").AddComponent<EffectTime>();
		// Each effect is cloned at its time and point and scaled by its factor: Fx1 at (0, 1, 0)
		// times 2, Fx2 times 3 after the second run. The prefab's own scale stays 1.
		et.effect = new[] { fx1, fx2 };
		et.effectTime = new[] { 0.2f, 0.3f };
		et.effectPosition = new[] { Go("P1", Vector3.up).transform, Go("P2", Vector3.down).transform };
		et.scale = new[] { 2f, 3f };
		Engine.Run(0.3f);
		Transform c1 = Named("Fx1(Clone)").Single().transform;
		Near(Vector3.up, c1.position);
		Assert.Equal(Vector3.one * 2f, c1.localScale);
		Assert.Empty(Named("Fx2(Clone)"));
		Engine.Run(0.3f);
		Assert.Equal(Vector3.one * 3f, Named("Fx2(Clone)").Single().transform.localScale);
		Assert.Equal(Vector3.one, fx1.transform.localScale);

		var ps = Go("Rain").AddComponent<ParticleSystem>();
		var pd = ps.gameObject.AddComponent<ParticleDestroy>();
		// The emission rate is 10 before the 0.2 s delay and is set to number, 3, afterwards.
		pd.delay = 0.2f; pd.number = 3;
		Engine.Run(0.1f);
		Assert.Equal(10f, ps.emissionRate);
		Engine.Run(0.2f);
		Assert.Equal(3f, ps.emissionRate);

		// Without an object named plane_effect_rain, RainDrop logs. The second one plays rain_slow
		// on the nested object's Animation between 0.4 s and 0.5 s.
		Go("Lost").AddComponent<RainDrop>();
		Assert.True(Logged("Can not Find rain"));
		var rainRoot = Go("plane_effect_rain");
		Animation rain = Anim(Go("plane_effect_rain", Vector3.zero, rainRoot.transform), "rain_slow");
		Go("Weather").AddComponent<RainDrop>();
		Engine.Run(0.4f);
		Assert.Empty(rain.Played);
		Engine.Run(0.1f);
		Assert.Equal(new[] { "rain_slow" }, rain.Played);
	}
}
