// E6/E7 art scripts, T2 AnimEvent, T4 DefaultTalkController and T5 EffectMountPoint: each real component on
// an object stepped by frames, as the engine's runtime runs it.
using System.Collections.Generic;
using System.Linq;
using ALVITIA;
using UnityEngine;
using Xunit;

public class EngineJobsTests : EngineTest
{
	/// <summary>
	/// Sets the parent before the position, so pos is a world position even under a parent; tests
	/// that need an offset inside the parent set localPosition afterwards.
	/// </summary>
	static GameObject Obj(string name, Vector3 pos, Transform parent = null)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.position = pos;
		return go;
	}
	static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }
	/// <summary>
	/// The renderer starts with a new sharedMaterial. Tests keep that reference to tell whether a
	/// script wrote to a per-renderer copy through renderer.material or to the shared material
	/// itself.
	/// </summary>
	static Renderer WithMaterial(GameObject go) { var r = Add<MeshRenderer>(go); r.sharedMaterial = new Material(Shader.Find("Diffuse")); return r; }
	/// <summary>
	/// The MainCamera tag lets Camera.main, and scripts that look up the main camera, find this
	/// one.
	/// </summary>
	static Camera MainCamera(Vector3 pos)
	{
		GameObject go = Obj("Main Camera", pos);
		go.tag = "MainCamera";
		return Add<Camera>(go);
	}
	static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + " got " + actual); }
	/// <summary>
	/// Gives the signed shortest turn between two angles, in [-180, 180). C# % keeps the sign of
	/// the dividend, so adding 540 keeps the second % positive. From 350 to 10: -340 % 360 = -340,
	/// plus 540 is 200, 200 % 360 = 200, minus 180 gives 20.
	/// </summary>
	static float Turn(float from, float to) { return ((to - from) % 360f + 540f) % 360f - 180f; }
	/// <summary>
	/// Compares angles through Turn, so readings such as 359.999 and 0 count as equal.
	/// </summary>
	static void Near(float expected, float actual) { Assert.True(Mathf.Abs(Turn(expected, actual)) < 1e-2f, "expected " + expected + " got " + actual); }

	[Fact]
	public void RotateSelfAndEffectMoveTurnAndMoveByTheSecond()
	{
		var spinner = Add<RotateSelf>(Obj("Spinner", Vector3.zero));
		spinner.m_RotSpeed = new Vector3(0f, 90f, 0f);
		GameObject moverGo = Obj("Mover", Vector3.zero);
		moverGo.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		var mover = Add<EffectMove>(moverGo);
		mover.z = 2f;
		var turner = Add<EffectMove>(Obj("Turner", Vector3.zero));
		turner.rz = 45f;

		// Speeds are per second, so one second of frames gives the set values. The mover is turned
		// 90° about y, so its z of 2 is applied along its own forward and lands on world +x.
		Engine.Run(1f);

		Near(90f, spinner.transform.eulerAngles.y);
		Near(new Vector3(2f, 0f, 0f), moverGo.transform.position);
		Near(45f, turner.transform.eulerAngles.z);
	}

	[Fact]
	public void LightCookieSlidesFlatAlongRightAndWrapsKeepingTheOvershoot()
	{
		GameObject go = Obj("Light", new Vector3(0f, 3f, 0f));
		// The light is rolled 30° about z, so its right axis leans upward; the expected y of 3
		// shows the slide stays level.
		go.transform.rotation = Quaternion.Euler(0f, 0f, 30f);
		var cookie = Add<LightCookie>(go);
		// With frames of 0.02 s, a speed of 100 covers 2 units a frame. The scale of 5 acts as the
		// wrap length, so a distance of 6 leaves 1.
		cookie._moveSpeed = 100f;
		cookie._coockieScale = 5f;

		for (int i = 0; i < 4; i++) Engine.Step();   // distances 0, 2, 4, 6 -> 1

		Near(new Vector3(1f, 3f, 0f), go.transform.position);
	}

	[Fact]
	public void FollowersCopyPositionAndRotation()
	{
		GameObject parent = Obj("Parent", new Vector3(1f, 0f, 0f));
		parent.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		GameObject character = Obj("Char", Vector3.zero, parent.transform);
		// The character's world position is (3, 3, 0): the parent's 90° yaw turns local (0, 3, 2)
		// into (2, 3, 0), and the parent adds (1, 0, 0).
		character.transform.localPosition = new Vector3(0f, 3f, 2f);
		var follow = Add<Position_Follow>(Obj("Follow", Vector3.zero));
		follow.character = character.transform;
		var setRot = Add<EffRotateSet>(Obj("Eff", Vector3.zero));
		setRot.target = parent;
		var cam = Add<Camera_Test>(Obj("Cam", Vector3.zero));
		cam.root = parent.transform; cam.chr = character.transform;

		Engine.Step();
		// Turning the parent between the two frames tells scripts that follow every frame apart
		// from scripts that copy only once.
		parent.transform.rotation = Quaternion.Euler(0f, 10f, 0f);
		Engine.Step();

		Near(character.transform.position, follow.transform.position);
		Assert.NotEqual(new Vector3(3f, 3f, 0f), follow.transform.position);   // followed the turn
		// The expected (1, 3, 0) is the root's position (1, 0, 0) raised to the character's height
		// of 3.
		Near(new Vector3(1f, 3f, 0f), cam.transform.position);
		Near(90f, setRot.transform.eulerAngles.y);   // copied once in Start, not followed
	}

	[Fact]
	public void CamPreViewPlacesTheMainCameraBehindAndAbove()
	{
		Camera main = MainCamera(Vector3.zero);
		Add<CamPreView>(Obj("Target", new Vector3(1f, 0f, 0f)));

		Engine.Step();

		// The camera sits 8 units from the target at 45°, so it is 8·sin 45° = 8·cos 45° = 8·√0.5
		// ≈ 5.657 up and back along -z.
		float d = 8f * Mathf.Sqrt(0.5f);
		Near(new Vector3(1f, d, -d), main.transform.position);
		Near(45f, main.transform.eulerAngles.x);
	}

	[Fact]
	public void LookAtMainCameraFacesItThenLockRotationYKeepsTheStartPitch()
	{
		MainCamera(new Vector3(10f, 10f, 0f));
		GameObject go = Obj("Board", Vector3.zero);
		go.transform.rotation = Quaternion.Euler(30f, 0f, 0f);
		var look = go.AddComponent<LookAtMainCamera>();   // Awake faces the camera
		// The lock is set only after Awake has already faced the camera, so the checks that follow
		// see the full facing. From the origin toward (10, 10, 0) that is yaw 90° and pitch -45°,
		// since a negative x angle tilts up.
		look.lockRotationY = true;
		Near(-45f, go.transform.eulerAngles.x);
		Near(90f, go.transform.eulerAngles.y);

		Engine.Step();

		// With the lock on, one frame brings the pitch back to the 30° the board had before the
		// component was added, while the yaw still points at the camera.
		Near(30f, go.transform.eulerAngles.x);
		Near(90f, go.transform.eulerAngles.y);
	}

	[Fact]
	public void MaterialScriptsWriteTheirRenderersOwnMaterial()
	{
		Camera main = MainCamera(Vector3.zero);
		GameObject uvGo = Obj("UV", Vector3.zero);
		Material shared = WithMaterial(uvGo).sharedMaterial;
		var uv = Add<StartOffserUV1>(uvGo);
		// The expected offset x of 0.5 matches scrollSpeedX 0.5 times the 1 s of the 3 s run left
		// after startTime 2; y stays at startLocationY.
		uv.startTime = 2f; uv.scrollSpeedX = 0.5f; uv.startLocationY = 0.25f;
		GameObject fogGo = Obj("Fog", new Vector3(1f, 2f, 3f));
		WithMaterial(fogGo);
		Add<VolumeFog>(fogGo);
		// This is checked straight after AddComponent, so adding VolumeFog switches the main
		// camera to depth textures before any frame runs.
		Assert.Equal(DepthTextureMode.Depth, main.depthTextureMode);
		GameObject target = Obj("Target", Vector3.zero);
		Material targetShared = WithMaterial(target).sharedMaterial;
		var setColor = Add<Eff_SetColor>(Obj("Setter", Vector3.zero));
		setColor.target = target; setColor.myColor = Color.red;

		Engine.Run(3f);

		Vector2 offset = uvGo.renderer.material.mainTextureOffset;
		Assert.InRange(offset.x, 0.499f, 0.501f);
		Assert.Equal(0.25f, offset.y);
		// The shared materials are left untouched, which shows each script wrote through
		// renderer.material and so gave its renderer its own copy.
		Assert.Equal(Vector2.zero, shared.mainTextureOffset);
		// The xyz of FogParam carry the fog object's position (1, 2, 3).
		Assert.Equal(new Vector4(1f, 2f, 3f, 5f), fogGo.renderer.material.GetVector("FogParam"));
		Assert.Equal(Color.red, target.renderer.material.color);
		Assert.Equal(Color.white, targetShared.color);
	}

	[Fact]
	public void AirWallFadesInToMinMixAndStopsThenFadesOut()
	{
		GameObject go = Obj("Wall", Vector3.zero);
		WithMaterial(go);
		var wall = Add<AirWallFadeInAndOut>(go);
		wall.start = true; wall.state = AirWallFadeInAndOut.State.FadeIN;

		Engine.Run(2f);

		// Fading in ends by itself: start drops back to false once time has reached MinMix, and
		// the shader value is left near -0.3.
		Assert.False(wall.start);
		Assert.Equal(wall.MinMix, wall.time);
		Assert.InRange(go.renderer.material.GetFloat("_echoMix"), -0.3f, -0.27f);

		wall.state = AirWallFadeInAndOut.State.FadeOut; wall.start = true;
		Engine.Run(2f);

		// Fading out is still going after 2 s, with start still set and the value near 1.3.
		Assert.True(wall.start);
		Assert.InRange(go.renderer.material.GetFloat("_echoMix"), 1.27f, 1.3f);
	}

	[Fact]
	public void EnableUnableShowsTheMeshThenHidesItOnEachEnable()
	{
		GameObject go = Obj("Flash", Vector3.zero);
		var mesh = Add<MeshRenderer>(go);
		Add<EnableUnable>(go);

		// The mesh is on at 0.4 s and off by 0.6 s. Turning the object off and on shows it again
		// at once, then hides it after the same delay.
		Engine.Run(0.4f);
		Assert.True(mesh.enabled);
		Engine.Run(0.2f);
		Assert.False(mesh.enabled);

		go.SetActive(false);
		go.SetActive(true);
		Assert.True(mesh.enabled);
		Engine.Run(0.6f);
		Assert.False(mesh.enabled);
	}

	[Fact]
	public void LightStrikeFlashesShortlyThenWaitsForTheNextFlash()
	{
		// A fixed seed makes the random waits the same on every run.
		Random.seed = 7;
		GameObject go = Obj("Strike", Vector3.zero);
		var r = Add<MeshRenderer>(go);
		Add<LightStrike>(go);

		Engine.Step();
		Assert.True(r.enabled);
		Engine.Run(0.3f);
		Assert.False(r.enabled);
		// Stepping up to 310 frames of 0.02 s gives the next flash up to 6.2 s to come.
		for (int i = 0; i < 310 && !r.enabled; i++) Engine.Step();
		Assert.True(r.enabled);
	}

	[Fact]
	public void RandomRotateTurnsBothWays()
	{
		Random.seed = 3;
		var rr = Add<RandomRotate>(Obj("Rock", Vector3.zero));
		rr.time = 1f;
		var turns = new List<float>();
		for (int i = 0; i < 200; i++)
		{
			float before = rr.transform.eulerAngles.y;
			Engine.Step();
			turns.Add(Turn(before, rr.transform.eulerAngles.y));
		}
		// The first frame turns positive. SkipWhile drops every turn before the first negative
		// one, so a positive turn after that shows the direction flipped back again, for two
		// changes within 200 frames.
		Assert.True(turns[0] > 0f);
		Assert.Contains(turns, t => t < 0f);
		Assert.Contains(turns.SkipWhile(t => t >= 0f), t => t > 0f);
	}

	[Fact]
	public void RadomRotationTurnsAroundTheRootHunter()
	{
		// This Hunter's Hunter_test parent is itself under Decoy. Its 200° yaw is 170° away from
		// the real hunter's 30°, so landing within 90° of 30° shows the Hunter_test at the root
		// was picked.
		GameObject decoy = Obj("Hunter", Vector3.zero, Obj("Hunter_test", Vector3.zero, Obj("Decoy", Vector3.zero).transform).transform);
		decoy.transform.localRotation = Quaternion.Euler(0f, 200f, 0f);
		GameObject hunter = Obj("Hunter", Vector3.zero, Obj("Hunter_test", Vector3.zero).transform);
		hunter.transform.localRotation = Quaternion.Euler(0f, 30f, 0f);
		var rot = Add<RadomRotation>(Obj("Grass", Vector3.zero));
		rot.range = 1f;

		Engine.Step();

		Assert.InRange(Turn(30f, rot.transform.eulerAngles.y), -90f, 90f);
		// The log line carries the chosen hunter's euler angles.
		Assert.True(Logged("hunter_P =(0.0, 30.0, 0.0)"));
	}

	[Fact]
	public void MainCameraShakePlaysOnlyOnALaterEnable()
	{
		Camera main = MainCamera(Vector3.zero);
		var anim = Add<Animation>(main.gameObject);
		anim.AddClip(new AnimationClip(), "shake");
		GameObject go = Obj("Shaker", Vector3.zero);
		go.SetActive(false);   // the name is set before the first enable, as in a scene
		Add<MainCameraShake>(go).animName = "shake";
		go.SetActive(true);

		// The first enable followed by a frame plays nothing; only disabling and enabling again
		// plays the clip on the main camera's Animation.
		Engine.Step();
		Assert.Empty(anim.Played);

		go.SetActive(false);
		go.SetActive(true);
		Assert.Equal(new[] { "shake" }, anim.Played);
		Assert.True(Logged("bong"));
	}

	[Fact]
	public void FpsBShowsTheFrameRateOverHalfASecond()
	{
		Add<FpsB>(Obj("Fps", Vector3.zero));
		Engine.Step();
		// Before half a second has passed, the label reads 0.00.
		Assert.Contains("Label 0.00", GUI.Drawn);

		Engine.Run(0.6f);

		// Single shows that only one label is drawn that frame. Substring(6) drops the "Label "
		// prefix, and InvariantCulture keeps the parse independent of the machine's decimal
		// separator.
		float fps = float.Parse(GUI.Drawn.Single().Substring(6), System.Globalization.CultureInfo.InvariantCulture);
		Assert.InRange(fps, 48f, 53f);   // frames of 0.02 s
	}

	[Fact]
	public void TestLevelAndCharTestSetUpOnWake()
	{
		GameObject go = Obj("Char", Vector3.zero);
		var skin = Add<SkinnedMeshRenderer>(go);
		skin.updateWhenOffscreen = true;
		Add<char_test>(go);
		Add<Test_level>(go);
		// Level "1" is requested while Test_level is being added, before any frame.
		Assert.Equal(new[] { "1" }, Application.LoadedLevels);

		Engine.Step();

		// After one frame, char_test has turned off updateWhenOffscreen on the skinned renderer.
		Assert.False(skin.updateWhenOffscreen);
		Assert.True(Logged("True刷怪") && Logged("False关闭"));
	}

	[Fact]
	public void ShaderQueueScriptsSetParticleOrMeshQueues()
	{
		GameObject fx = Obj("Fx", Vector3.zero);
		GameObject particles = Obj("Particles", Vector3.zero, fx.transform);
		Add<ParticleSystem>(particles);
		Renderer pr = Add<ParticleRenderer>(particles);
		Material shared = new Material(Shader.Find("Particles/Additive"));
		pr.sharedMaterial = shared;
		Renderer mesh = WithMaterial(Obj("Mesh", Vector3.zero, fx.transform));
		Add<ChangeShaderQueue>(fx);
		GameObject plain = Obj("Plain", Vector3.zero);
		Renderer plainMesh = WithMaterial(Obj("Mesh", Vector3.zero, plain.transform));
		Add<ChangeShaderQueue>(plain).renderQueue = 3100;
		GameObject ctl = Obj("Ctl", Vector3.zero);
		Renderer other = Add<MeshRenderer>(Obj("Other", Vector3.zero));
		other.sharedMaterial = Add<MeshRenderer>(ctl).sharedMaterial = new Material(Shader.Find("Diffuse"));
		// Other never gets the control script; it only shares ctl's material, so its queue of 3200
		// shows the write went into that shared material.
		Add<DKParticleRenderQueueControl>(ctl).renderQueue = 3200;

		Engine.Step();

		// The particle renderer got a new material at queue 3000, while the material it started
		// with stays at 2000, as does the sibling mesh under the same root. A queue of 3100 set on
		// the second root reaches that root's child mesh.
		Assert.Equal(3000, pr.sharedMaterial.renderQueue);
		Assert.Equal(2000, shared.renderQueue);
		Assert.Equal(2000, mesh.sharedMaterial.renderQueue);
		Assert.Equal(3100, plainMesh.sharedMaterial.renderQueue);
		Assert.Equal(3200, other.sharedMaterial.renderQueue);   // the shared material itself
	}

	[Fact]
	public void EffectMountPointTakesPointInAwakeAndAttackTargetInStart()
	{
		GameObject go = Obj("Hand", Vector3.zero);
		var mount = Add<EffectMountPoint>(go);
		// Point is set while the component is added. AttackTargetConfig is added afterwards, so
		// AttackTarget stays null until Start runs on the first frame and finds it.
		Assert.Same(go.transform, mount.Point);
		var target = Add<AttackTargetConfig>(go);
		Assert.Null(mount.AttackTarget);

		Engine.Step();

		Assert.Same(target, mount.AttackTarget);
	}

	class TalkProbe : MonoBehaviour
	{
		public DefaultTalkController controller;
		public readonly List<bool> sent = new List<bool>();
		/// <summary>
		/// Takes one ShouldSend sample per frame, so sent gets one value for each Engine.Step.
		/// </summary>
		void Update() { sent.Add(controller.ShouldSend()); }
	}

	[Fact]
	public void DefaultTalkControllerPushToTalkAndToggle()
	{
		GameObject go = Obj("Voice", Vector3.zero);
		var talk = Add<DefaultTalkController>(go);
		talk.TriggerKey = KeyCode.T;
		var probe = Add<TalkProbe>(go);
		probe.controller = talk;
		// Presses or releases T, then runs one frame.
		System.Action<bool> step = press => { if (press) Input.Press(KeyCode.T); else Input.Release(KeyCode.T); Engine.Step(); };

		step(true); Engine.Step(); step(false);
		talk.ToggleMode = 1;
		step(true); Engine.Step(); step(false); step(true); step(false);

		// Push-to-talk gives true, true, false for the press, hold and release frames. In toggle
		// mode 1 the first press turns sending on, and it stays on through hold and release (true,
		// true, true). The next press turns it off (false), and the release keeps it off (false).
		Assert.Equal(new[] { true, true, false, true, true, true, false, false }, probe.sent);
	}

	[Fact]
	public void AnimEventCopiesOrdinaryEventsAndLooksUpCustomOnesOutsidePlayMode()
	{
		var obj = new GameObject("Fx");
		var ordinary = new AnimationEvent { time = 0.5f, functionName = "AddAudio", intParameter = 7, floatParameter = 1.5f, stringParameter = "s", objectReferenceParameter = obj };
		var e = new AnimEvent(ordinary);
		AnimationEvent back = e.ToAnimationEvent();
		// Every field of an ordinary event survives the round trip.
		Assert.Equal(new object[] { 0.5f, "AddAudio", 7, 1.5f, "s", obj },
			new object[] { back.time, back.functionName, back.intParameter, back.floatParameter, back.stringParameter, back.objectReferenceParameter });

		var custom = new AnimationEvent { time = 0.25f, functionName = "ExecCustomEvent", intParameter = 1 };
		// In play mode a custom event is not resolved, so FuncName stays null.
		Assert.Null(new AnimEvent(custom).FuncName);   // in play mode nothing is looked up
		Application.isPlaying = false;
		e = new AnimEvent(custom);
		// Outside play mode, id 1 resolves to AddAudio with Int 101 and Float 1. An id of 2
		// resolves to nothing and logs the error.
		Assert.Equal(new object[] { 0.25f, "AddAudio", 101, 1f }, new object[] { e.Time, e.FuncName, e.Int, e.Float });
		custom.intParameter = 2;
		Assert.Null(new AnimEvent(custom).FuncName);
		Assert.True(Logged("[Error] Event ID Error!"));

		AnimEvent copy = AnimEvent.Clone(e);
		Assert.Equal(new object[] { 0.25f, "AddAudio", 101 }, new object[] { copy.Time, copy.FuncName, copy.Int });
		// Cloning null gives an empty event rather than null.
		AnimEvent blank = AnimEvent.Clone(null);
		Assert.NotNull(blank);
		Assert.Null(blank.FuncName);
	}

	[Fact]
	public void InstantiatedFollowerFollowsItsOwnCopyAndADestroyedObjectIsNull()
	{
		GameObject rig = Obj("Rig", Vector3.zero);
		GameObject character = Obj("Char", new Vector3(0f, 0f, 1f), rig.transform);
		Add<Position_Follow>(Obj("Follow", Vector3.zero, rig.transform)).character = character.transform;

		// The copy is placed at (5, 0, 0), so its Char, at local (0, 0, 1), sits at (5, 0, 1).
		var copy = (GameObject)Object.Instantiate(rig, new Vector3(5f, 0f, 0f), Quaternion.identity);
		Assert.Equal("Rig(Clone)", copy.name);
		Object.Destroy(rig);
		Engine.Step();

		// Uses == null rather than Assert.Null: a destroyed Unity object compares equal to null
		// through the overloaded operator, while the reference itself is still set.
		Assert.True(rig == null);
		// The copied follower points at the copy's own Char, not at the destroyed original.
		Assert.Same(copy.transform.Find("Char"), copy.GetComponentInChildren<Position_Follow>().character);
		Near(new Vector3(5f, 0f, 1f), copy.transform.Find("Follow").position);
	}
}
