// T1-T5: the library jobs, called as the game calls them.
using UnityEngine;
using Xunit;

public class ActionNodeTests : EngineTest
{
	[Fact]
	public void LinkWithCountsConditionsAndReplacesOnlyWhenAsked()
	{
		// GetLinkedNode resolves links through graph.nodes, so every target must be added here
		// before it can be found.
		var graph = new ActionGraph();
		var a = new ActionNode(); a.Init(1, ActionNode.Type.Start);
		var b = new ActionNode(); b.Init(2, ActionNode.Type.PlayAnimation);
		var c = new ActionNode(); c.Init(3, ActionNode.Type.CameraAnimaion);
		graph.nodes.AddRange(new[] { a, b, c });

		// Output 0 is free, so b takes it and b.conditions goes from 0 to 1.
		a.LinkWith(graph, b, 0, false);
		// Output 0 is already taken and replace is false, so c is not linked and its count stays
		// 0.
		a.LinkWith(graph, c, 0, false);
		Assert.Same(b, a.GetLinkedNode(graph, 0));
		Assert.Equal(1, b.conditions);
		Assert.Equal(0, c.conditions);

		// Replacing moves the link from b to c: b goes back to 0 and c goes to 1.
		a.LinkWith(graph, c, 0, true);
		Assert.Same(c, a.GetLinkedNode(graph, 0));
		Assert.Equal(0, b.conditions);
		Assert.Equal(1, c.conditions);
		// Output 1 was never linked, so it reads as null rather than throwing.
		Assert.Null(a.GetLinkedNode(graph, 1));
	}

	/// <summary>
	/// A hand-made action whose end the test sets, and which counts its Update calls. This lets
	/// ActionNode.Update and ActionCheckEnd be watched from outside.
	/// </summary>
	class Waiting : BaseGameAction
	{
		public bool ended; public int updates;
		public override void Update() { updates++; }
		public override System.Collections.IEnumerator Init() { yield break; }
		public override void Execute() { }
		public override bool CheckEnded() { return ended; }
	}

	static ActionNode Node(int id, ActionNode.Type type) { var n = new ActionNode(); n.Init(id, type); return n; }

	[Fact]
	public void InitLaysOutTheDataOfEachType()
	{
		// CameraAnimaion lays out two data, two toggles and two floats, and starts with no
		// outputs.
		ActionNode cam = Node(4, ActionNode.Type.CameraAnimaion);
		Assert.Equal(new object[] { 4, ActionNode.Type.CameraAnimaion, 2, 2, 2, 0 },
			new object[] { cam.id, cam.type, cam.data.Length, cam.toggle.Length, cam.f_data.Length, cam.outputs.Count });
		// PlayAnimation's three floats start as 0, 1, 0, and DuplicateFinish's single toggle
		// starts true.
		Assert.Equal(new[] { 0f, 1f, 0f }, Node(1, ActionNode.Type.PlayAnimation).f_data);
		Assert.Equal(new[] { true }, Node(1, ActionNode.Type.DuplicateFinish).toggle);
		// AddDressEquip's two ints start at -1 each, while TranslateCamera's single int starts at
		// 1.
		Assert.Equal(new[] { -1, -1 }, Node(1, ActionNode.Type.AddDressEquip).i_data);
		Assert.Equal(new[] { 1 }, Node(1, ActionNode.Type.TranslateCamera).i_data);
		ActionNode start = Node(1, ActionNode.Type.Start);
		// Start has one toggle and empty data, int and float arrays.
		Assert.Equal(new object[] { 1, 0, 0, 0 }, new object[] { start.toggle.Length, start.data.Length, start.i_data.Length, start.f_data.Length });
		ActionNode end = Node(1, ActionNode.Type.End);   // the default layout
		Assert.Equal(new[] { 0f }, end.f_data);
		Assert.Equal(new[] { 0, 0 }, end.i_data);
	}

	[Fact]
	public void LinkedNodesAreFoundByIdAndSelfLinksIgnored()
	{
		var graph = new ActionGraph();
		// gone has id 9 and is never added to the graph.
		ActionNode a = Node(1, ActionNode.Type.Start), b = Node(2, ActionNode.Type.End), gone = Node(9, ActionNode.Type.End);
		graph.nodes.AddRange(new[] { a, b });
		// A node linked to itself is ignored: output 0 stays empty and a.conditions stays 0.
		a.LinkWith(graph, a, 0, true);
		a.LinkWith(graph, b, 1, false);
		a.LinkWith(graph, gone, 2, false);

		Assert.Null(a.GetLinkedNode(graph, 0));
		Assert.Equal(0, a.conditions);
		Assert.Same(b, a.GetLinkedNode(graph, 1));
		Assert.Null(a.GetLinkedNode(graph, 2));   // target not in the graph
	}

	[Fact]
	public void DefaultRectIsCenteredAndSizedByType()
	{
		var pos = new Vector2(100f, 100f);
		// The rect is centred on pos with a width chosen by type and a height of 40. For
		// PlayAnimation the width is 180, so x = 100 - 90 = 10 and y = 100 - 20 = 80. PlayEffect
		// (120 wide) gives x 40, and WaitMonsterLifeDecrease (200 wide) gives x 0.
		Assert.Equal(new Rect(10f, 80f, 180f, 40f), ActionNode.GetNodeDefaultRect(Node(1, ActionNode.Type.PlayAnimation), pos));
		Assert.Equal(new Rect(40f, 80f, 120f, 40f), ActionNode.GetNodeDefaultRect(Node(1, ActionNode.Type.PlayEffect), pos));
		Assert.Equal(new Rect(0f, 80f, 200f, 40f), ActionNode.GetNodeDefaultRect(Node(1, ActionNode.Type.WaitMonsterLifeDecrease), pos));
		ActionNode combine = Node(1, ActionNode.Type.Combine);
		combine.choices.AddRange(new[] { "a", "b", "c" });
		// A Combine node with three choices is 80 high, still centred on pos: y = 100 - 40 = 60.
		Assert.Equal(new Rect(40f, 60f, 120f, 80f), ActionNode.GetNodeDefaultRect(combine, pos));
	}

	[Fact]
	public void ActionCheckEndAsksTheActionOrCountsAsEnded()
	{
		ActionNode node = Node(1, ActionNode.Type.PlayEffect);
		// A node with no action counts as ended, and Update with no action does nothing that
		// fails.
		Assert.True(node.ActionCheckEnd());
		node.Update();

		var action = new Waiting();
		node.action = action;
		// Update passes through to the action, which is why updates reads 1 at the end.
		node.Update();
		// With an action set, the node's end is the action's CheckEnded.
		Assert.False(node.ActionCheckEnd());
		action.ended = true;
		Assert.True(node.ActionCheckEnd());
		Assert.Equal(1, action.updates);
	}
}

public class DataAssetTests : EngineTest
{
	[Fact]
	public void MonsterAssetKeepsKeysAndConfigsAligned()
	{
		// MonsterAsset keeps KeyList and valList as parallel lists, so index i of one belongs to
		// index i of the other.
		var asset = ScriptableObject.CreateInstance<MonsterAsset>();
		MonsterConfig a = new MonsterConfig(), b = new MonsterConfig(), c = new MonsterConfig();
		asset.Add(1, a);
		asset.Add(2, b);
		asset.Add(1, c);   // an existing key is replaced
		Assert.Equal(new[] { 1, 2 }, asset.KeyList);
		// getMap returns the config at the key's index, and null for a key never added.
		Assert.Same(c, asset.getMap(1));
		Assert.Null(asset.getMap(3));

		asset.SetMap(3, a);   // unknown key: nothing changes
		asset.Add(3, c);   // two keys share one config
		// Removing key 3 takes out only its own slot. c stays at index 0 for key 1, so valList
		// reads c, b.
		asset.Remove(3);
		asset.Remove(4);   // missing key: nothing changes
		Assert.Equal(new[] { 1, 2 }, asset.KeyList);
		Assert.Equal(new[] { c, b }, asset.valList);
		// Key 1 and its config leave together, keeping the two lists aligned at one entry each.
		asset.Remove(1);
		Assert.Equal(new[] { 2 }, asset.KeyList);
		Assert.Equal(new[] { b }, asset.valList);
		Assert.Null(asset.getMap(1));
	}

	[Fact]
	public void SkillEffAssetDataStepsFromOne()
	{
		// Data(n) counts from 1: Data(1) is the first entry. With two entries, 0 and 3 both fall
		// outside and throw ArgumentOutOfRangeException.
		var asset = ScriptableObject.CreateInstance<SkillEffAsset>();
		var first = new ALVITIA.MultiSkillData();
		asset.MultiSkills.Add(first);
		asset.MultiSkills.Add(new ALVITIA.MultiSkillData());
		Assert.Same(first, asset.Data(1));
		Assert.Throws<System.ArgumentOutOfRangeException>(() => asset.Data(0));
		Assert.Throws<System.ArgumentOutOfRangeException>(() => asset.Data(3));
	}
}

public class VoiceCodecTests : EngineTest
{
	[Fact]
	public void MuLawDecodesSignedSegments()
	{
		// Each input byte yields one 16-bit sample in the same order, and an empty input yields an
		// empty array.
		Assert.Equal(new short[] { -32124, 32124, 0, 0, 132, -132 }, USpeak.Codec.MuLawDecoder.MuLawDecode(new byte[] { 0x00, 0x80, 0xFF, 0x7F, 0xEF, 0x6F }));
		Assert.Empty(USpeak.Codec.MuLawDecoder.MuLawDecode(new byte[0]));
	}

	[Fact]
	public void SettingsByteRoundTrips()
	{
		Assert.Equal(0x04, new USpeak.Core.USpeakSettingsData().ToByte());
		// 0x05 reads as 3D and narrow band, and ToByte writes back the same byte it was built
		// from.
		var s = new USpeak.Core.USpeakSettingsData(0x05);
		Assert.True(s.Is3D);
		Assert.Equal(BandMode.Narrow, s.bandMode);
		Assert.Equal(0x05, s.ToByte());
		s = new USpeak.Core.USpeakSettingsData(0xFA);   // other bits ignored: 2D, wide
		Assert.Equal(new object[] { false, BandMode.Wide, (byte)0 }, new object[] { s.Is3D, s.bandMode, s.ToByte() });
	}

	[Fact]
	public void RawCodecCopiesSamplesAndDropsAnOddByte()
	{
		USpeak.Codec.ICodec codec = new RawCodec();
		byte[] bytes = codec.Encode(new short[] { 1, -2, 300 }, BandMode.Wide);
		// Samples are written as two little-endian bytes each. 1 gives 01 00, -2 (0xFFFE) gives FE
		// FF, and 300 (0x012C) gives 2C 01.
		Assert.Equal(new byte[] { 1, 0, 0xFE, 0xFF, 0x2C, 0x01 }, bytes);
		Assert.Equal(new short[] { 1, -2, 300 }, codec.Decode(bytes, BandMode.Wide));
		// Five bytes give two samples, because the trailing 0x2C has no partner. The band mode
		// does not change the raw copy.
		Assert.Equal(new short[] { 1, -2 }, codec.Decode(new byte[] { 1, 0, 0xFE, 0xFF, 0x2C }, BandMode.Narrow));
	}
}

public class UtilsTests : EngineTest
{
	[Fact]
	public void ErrorUtilsGivesTheServiceCodesTextOrTheGeneralOne()
	{
		// Known service codes map to their fixed text, and an unknown code such as 1234 falls back
		// to the general message.
		Assert.Equal("帐号名或密码错误", Assets.Scripts.Utils.ErrorUtils.ShowErrorString(3015));
		Assert.Equal("请输入验证码", Assets.Scripts.Utils.ErrorUtils.ShowErrorString(3001));
		Assert.Equal("出错了~>_<~", Assets.Scripts.Utils.ErrorUtils.ShowErrorString(1234));
	}

	[Fact]
	public void TimeStampIsUnixSecondsNow()
	{
		long before = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		long stamp = long.Parse(Assets.Scripts.Utils.TimeStampUtils.GetTimeStamp());
		// The upper bound has one extra second, so a second that ticks over between the two
		// readings still passes.
		Assert.InRange(stamp, before, System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 1);
	}

	/// <summary>
	/// Sits on the same GameObject as the loader and keeps the WWWAssembly handed to its
	/// OnAssemblyLoaded method.
	/// </summary>
	class Receiver : MonoBehaviour
	{
		public WWWAssembly loaded;
		void OnAssemblyLoaded(WWWAssembly a) { loaded = a; }
	}

	[Fact]
	public void LoaderHandsTheAssemblyAndItsUrlOverAsWWWAssembly()
	{
		// The bundle is a zip whose entry "xcore.bytes" holds the xUnit assembly file. Setting
		// AssemblyName to "xcore" picks that entry by name plus ".bytes".
		string zip = System.IO.Path.Combine(Persistent, "code.assetbundle");
		System.IO.Directory.CreateDirectory(Persistent);
		using (var z = System.IO.Compression.ZipFile.Open(zip, System.IO.Compression.ZipArchiveMode.Create))
			System.IO.Compression.ZipFileExtensions.CreateEntryFromFile(z, typeof(FactAttribute).Assembly.Location, "xcore.bytes");
		string url = new System.Uri(zip).AbsoluteUri;
		var go = new GameObject("Launch");
		var receiver = go.AddComponent<Receiver>();
		var loader = go.AddComponent<WWWAssemblyLoader>();
		loader.AssemblyURL = url; loader.AssemblyName = "xcore";

		// Loading runs over several frames, so the engine is stepped until the receiver has been
		// called.
		Assert.True(Engine.RunUntil(() => receiver.loaded != null));
		Assert.Equal(url, receiver.loaded.URL);
		Assert.Equal(typeof(FactAttribute).Assembly.GetName().Name, receiver.loaded.Assembly.GetName().Name);
	}

	[Fact]
	public void InitGameCallBackIsOneInstanceWithAnUnsetHook()
	{
		// GetInstance returns one shared instance, and the InitLaunchGame hook stays null until
		// something sets it.
		Assert.Same(DKInitGameCallBack.GetInstance(), DKInitGameCallBack.GetInstance());
		Assert.Null(DKInitGameCallBack.InitLaunchGame);
	}
}
