// U1-U7: the NGUI components, driven as NGUI drives them (OnClick, OnPress, OnDrag, drops, OnFill when drawn).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// A tab script of its own, picked by AddTab's scriptName.
public class UITestTab : UITab { }

/// A list row that keeps the data it was last shown with.
public class UITestRow : UIDisplay
{
	public object shown;
	/// <summary>
	/// Calls the base Refresh first, then keeps data so tests can see which item each row shows.
	/// </summary>
	public override void Refresh(object data) { base.Refresh(data); shown = data; }
}

namespace UITests
{
	static class Ui
	{
		/// <summary>
		/// worldPositionStays false keeps the new child's local transform at identity under its
		/// parent.
		/// </summary>
		public static GameObject Child(GameObject parent, string name)
		{
			var go = new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			return go;
		}
		/// A child that registers into its view model under key when it wakes.
		public static GameObject Registered(GameObject parent, string name, string key, string affix = null)
		{
			// The child is made inactive so DKUIGameObject's key and affix are set before its
			// Awake runs. Awake runs on SetActive(true), which is when it registers.
			var go = new GameObject(name);
			go.SetActive(false);
			go.transform.SetParent(parent.transform, false);
			var ui = go.AddComponent<DKUIGameObject>();
			ui.RegisterKey = key;
			ui.AffixCls = affix;
			go.SetActive(true);
			return go;
		}
		/// <summary>
		/// Compares to two decimal places.
		/// </summary>
		public static void Near(float x, float y, Vector3 v) { Assert.Equal(x, v.x, 2); Assert.Equal(y, v.y, 2); }
		/// Checks the vertices of the geometry from index start against x, y pairs.
		public static void Verts(UIGeometry g, int start, params float[] xy)
		{
			// xy holds x, y pairs, so vertex start + i is checked against xy[2i] and xy[2i+1].
			for (int i = 0; i < xy.Length / 2; i++) Near(xy[2 * i], xy[2 * i + 1], g.verts[start + i]);
		}
	}

	/// <summary>
	/// Writes each handler call as a line in Log, so one assertion can check which events arrived
	/// and in what order.
	/// </summary>
	class Recorder : IEventAggregator, IDragDropEvtHandle
	{
		public readonly List<string> Log = new List<string>();
		public void OnDKClick(UIButton current) { Log.Add("click " + current.name); }
		public void OnDKSubmit(UIInput current) { Log.Add("submit " + current.name); }
		public void OnDKChange(UIToggle current) { Log.Add("change " + current.name + " " + current.value); }
		public void OnDKPress(GameObject current) { Log.Add("press " + current.name); }
		public void OnDragDropStart(GameObject dragObj) { Log.Add("start " + dragObj.name); }
		public void OnDragDropRelease(GameObject dragObj, GameObject targetObj) { Log.Add("drop " + dragObj.name + " on " + targetObj.name); }
	}

	public class TabFrameTests : EngineTest
	{
		[Fact]
		public void TabsAreAddedShownClickedAndLaidOutAgain()
		{
			var frameGo = new GameObject("Frame");
			var frame = frameGo.AddComponent<UITabFrame>();
			GameObject tabObj = Ui.Child(frameGo, "Tab");
			tabObj.transform.localPosition = new Vector3(-200f, 0f, 0f);
			tabObj.AddComponent<DKViewModel>();
			Ui.Registered(tabObj, "label", "label").AddComponent<UILabel>().text = "?";
			Ui.Registered(tabObj, "on", "activeSprite").AddComponent<UISprite>();   // 100 wide: the tab's width
			// tabObj is the template. Its width is the activeSprite's 100, and the frame lays tabs
			// out from its position.
			frame.tabObj = tabObj;
			var changes = new List<string>();
			frame.OnTabChangedListener = t => changes.Add(t);

			// The first tab reuses the template object itself. Each later tab is a copy named by
			// its key.
			UITab a = frame.AddTab(new UITabParameter("a", "Alpha", "UITestTab"));
			UITab b = frame.AddTab(new UITabParameter("b", "Beta", "UITestTab"));
			UITab c = frame.AddTab(new UITabParameter("c", "Gamma", "UITestTab"));
			Assert.IsType<UITestTab>(a);
			Assert.Same(tabObj, a.gameObject);
			Assert.Equal("b", b.name);
			// Tab i sits (100 + 10) * i right of the template at -200: b at -200 + 110 = -90 and c
			// at -200 + 220 = 20.
			Ui.Near(-90f, 0f, b.transform.localPosition);   // (100 + 10) * 1 right of the template
			Ui.Near(20f, 0f, c.transform.localPosition);
			Assert.Equal("?", b.transform.FindChild("label").GetComponent<UILabel>().text);   // labels wait for Start

			Engine.Step();
			// After one frame, Start fills the labels and selects the first tab, reporting "a"
			// once.
			Assert.Equal(new[] { "a" }, changes);
			Assert.Equal("Beta", b.tabLabel.text);
			Assert.True(a.CheckedValue && a.activeSprite.gameObject.activeSelf);
			Assert.False(b.CheckedValue || b.activeSprite.gameObject.activeSelf);

			c.gameObject.SendMessage("OnClick");
			// Clicking the tab that is already selected reports no change, so two clicks on c add
			// only "c".
			c.gameObject.SendMessage("OnClick");
			Assert.Equal(new[] { "a", "c" }, changes);
			Assert.True(c.CheckedValue);
			Assert.False(a.CheckedValue);
			frame.ShowTab("b");
			Assert.Equal("b", changes.Last());
			Assert.True(b.CheckedValue && !c.CheckedValue);

			a.Init(new UITabParameter("a", "Alpha 2", "UITestTab"));   // after Start the label follows at once
			Assert.Equal("Alpha 2", a.tabLabel.text);

			// A hidden tab is left out of the layout: a stays at -200, and c moves into b's old
			// place at -90.
			b.VisibleInTabFrame(false);
			frame.ReCalculateTabPos();
			Ui.Near(-200f, 0f, a.transform.localPosition);
			Ui.Near(-90f, 0f, c.transform.localPosition);
		}
	}

	public class ScrollListTests : EngineTest
	{
		[Fact]
		public void RowsAreRecycledAsTheListScrolls()
		{
			var view = new GameObject("List");
			var panel = view.AddComponent<UIPanel>();
			panel.clipping = UIDrawCall.Clipping.SoftClip;
			// The clip is 200 by 300 with no softness, so exactly six 50-high rows fit.
			panel.baseClipRegion = new Vector4(0f, 0f, 200f, 300f);
			panel.clipSoftness = Vector2.zero;
			var scroll = view.AddComponent<UIScrollList>();
			scroll.movement = UIScrollView.Movement.Vertical;
			var bar = new GameObject("Bar").AddComponent<UIScrollBar>();
			scroll.verticalScrollBar = bar;
			GameObject gridGo = Ui.Child(view, "Grid");
			var grid = gridGo.AddComponent<UIScrollListGrid>();
			UIGrid layout = gridGo.GetComponent<UIGrid>();
			layout.arrangement = UIGrid.Arrangement.Vertical;
			layout.cellWidth = 200f;
			layout.cellHeight = 50f;
			var item = new GameObject("Item");
			item.AddComponent<UITestRow>();
			UISprite back = item.AddComponent<UISprite>();
			back.width = 200;
			back.height = 50;
			item.SetActive(false);
			Engine.Step();

			List<object> data = Enumerable.Range(0, 20).Select(i => (object)i).ToList();
			// Builds 300 / 50 = 6 rows plus one spare, showing data 0 to 6. Bounds cover all 20
			// rows (20 × 50 = 1000), so the bar size is 300 / 1000 = 0.3.
			grid.InitGrid(data, item);
			UITestRow[] rows = gridGo.GetComponentsInChildren<UITestRow>(true);
			System.Func<int, UITestRow> row = d => rows.Single(r => r.gameObject.activeSelf && (int)r.shown == d);
			Assert.Equal(7, rows.Length);   // 300 / 50 rows fit, one more is built
			Assert.Equal(new object[] { 0, 1, 2, 3, 4, 5, 6 }, rows.Select(r => r.shown));
			Assert.Equal(1000f, scroll.newBounds.size.y, 2);   // all 20 rows, not only the 7 built
			Assert.Equal(0.3f, bar.barSize, 3);
			Assert.Equal(0f, bar.value, 3);
			// At the top, stepping back one item does nothing, and HeadIndex stays 0.
			grid.ItemMinusOne();
			Assert.Equal(0, grid.HeadIndex);

			scroll.MoveRelative(new Vector3(0f, 120f, 0f));   // two whole rows: the top two go to the bottom
			Assert.Equal(2, grid.HeadIndex);
			// Rows 0 and 1 moved to the bottom with data 7 and 8. Row 8 sits at -8 × 50 = -400.
			Assert.Equal(-400f, row(8).transform.localPosition.y, 2);
			scroll.MoveRelative(new Vector3(0f, -80f, 0f));   // 40 - 80: one row back to the top
			Assert.Equal(1, grid.HeadIndex);
			// The view is now at 40, less than one row, so row 1 is back in its place at -50.
			Assert.Equal(-50f, row(1).transform.localPosition.y, 2);
			scroll.MoveRelative(new Vector3(0f, -40f, 0f));   // back at the top, 50 still owed
			Assert.Equal(1, grid.HeadIndex);
			scroll.Press(true);
			// The drag goes beyond the top. On release the view springs back to 0 and the head
			// returns to 0.
			scroll.Drag(new Vector2(0f, -120f));   // pulled past the top and let go: springs back showing row 0
			scroll.Press(false);
			Assert.Equal(0f, view.transform.localPosition.y, 2);
			Assert.Equal(0, grid.HeadIndex);

			// The integer overload scrolls by lines and clamps at (20 - 6) × 50 = 700. The seven
			// rows hold 13 to 19, with EndIndex 20 one past the last.
			scroll.MoveRelative(30);   // clamped to the last page: 20 - 6 lines
			Assert.Equal(700f, view.transform.localPosition.y, 2);
			Assert.Equal(13, grid.HeadIndex);
			Assert.Equal(20, grid.EndIndex);
			Assert.Equal(1f, bar.value, 3);
			// At the end, stepping forward one item leaves the head where it is.
			grid.ItemAddOne();
			Assert.Equal(13, grid.HeadIndex);
			scroll.Press(true);
			scroll.Drag(new Vector2(0f, 120f));   // pulled past the end and let go: the last row stays
			scroll.Press(false);
			Assert.Equal(700f, view.transform.localPosition.y, 2);
			Assert.Equal(20, grid.EndIndex);
			Assert.Equal(1f, bar.value, 3);

			data.RemoveRange(18, 2);
			// With 18 items left, only rows 13 to 17 stay active, which is five rows.
			grid.Refresh();
			Assert.Equal(5, rows.Count(r => r.gameObject.activeSelf));
			grid.ItemMinusOne();
			Assert.Equal(12, grid.HeadIndex);
			// Stepping back brings item 12 into a row placed one row height (50) above item 13.
			Assert.Equal(row(13).transform.localPosition.y + 50f, row(12).transform.localPosition.y, 2);

			scroll.MoveRelative(2);   // from the scrolled view: line 2 at the top
			Assert.Equal(100f, view.transform.localPosition.y, 2);
		}
	}

	public class ScaleScrollTests : EngineTest
	{
		[Fact]
		public void ItemsCentreScaleAndSnapAfterADrag()
		{
			// A manual width of twice the screen width makes one pixel of drag equal two units.
			new GameObject("Root").AddComponent<UIRoot>().manualWidth = Screen.width * 2;
			var go = new GameObject("Carousel");
			// The panel is set up while inactive, so scaleFactor and cellWidth are in place before
			// it wakes.
			go.SetActive(false);
			var panel = go.AddComponent<UIScaleScrollPanel>();
			panel.scaleFactor = 1.2f;
			panel.cellWidth = 100;
			go.SetActive(true);
			var changes = new List<int>();
			panel.m_onCurIndexChange = i => changes.Add(i);
			System.Func<int, UIScaleScrollItem[]> add = n => Enumerable.Range(0, n).Select(i =>
			{
				var it = new GameObject("Item" + i).AddComponent<UIScaleScrollItem>();
				panel.AddContent(it);
				return it;
			}).ToArray();

			UIScaleScrollItem[] items = add(5);
			Assert.Same(go.transform, items[4].transform.parent);
			// With five items, centring picks index 2. At 100 apart, item 0 lands at -200. The
			// centre item is scaled to 1.2 and its neighbours stay at 1.
			panel.RepositionCenter();
			Assert.Equal(new[] { 2 }, changes);
			Ui.Near(-200f, 0f, items[0].transform.localPosition);
			Assert.Equal(1.2f, items[2].transform.localScale.x, 3);
			Assert.Equal(1f, items[3].transform.localScale.x, 3);

			items[1].gameObject.SendMessage("OnPress", true);
			items[1].gameObject.SendMessage("OnDrag", new Vector2(-30f, 0f));   // 60 units at 2 per pixel
			Ui.Near(40f, 0f, items[3].transform.localPosition);
			// The scale grows linearly from 1 at one cell out to 1.2 at the centre. At x 40 that
			// gives 1 + 0.2 × (1 - 40/100) = 1.12.
			Assert.Equal(1.12f, items[3].transform.localScale.x, 3);
			// Release snaps to the nearest item: item 3 at 40 beats item 2 at -60. The index
			// changes to 3, and item 3 moves to 0 at full scale.
			items[1].gameObject.SendMessage("OnPress", false);
			Assert.Equal(new[] { 2, 3 }, changes);
			Ui.Near(0f, 0f, items[3].transform.localPosition);
			Assert.Equal(1.2f, items[3].transform.localScale.x, 3);
			items[1].gameObject.SendMessage("OnPress", false);   // no drag: no snap
			Assert.Equal(2, changes.Count);

			// Reposition centres the given index and reports it.
			panel.Reposition(1);
			Assert.Equal(1, changes.Last());
			Ui.Near(0f, 0f, items[1].transform.localPosition);

			panel.Reset();
			items = add(4);
			// Four items centre on index 1, so item 0 sits at -100.
			panel.RepositionCenter();   // even count: the left of the two middle items
			Assert.Equal(1, panel.CurrentIndex);
			Ui.Near(-100f, 0f, items[0].transform.localPosition);
			Engine.Step();
			// After a frame only the four new children remain; the five from before are gone.
			Assert.Equal(4, go.transform.childCount);

			panel.Reset();
			// With no items, the index is 0.
			panel.RepositionCenter();
			Assert.Equal(0, panel.CurrentIndex);
		}
	}

	public class BookTextureTests : EngineTest
	{
		[Fact]
		public void PageIsDrawnFlatFoldedTurnedAndShadowed()
		{
			var page = Ui.Child(new GameObject("Panel", typeof(UIPanel)), "Page").AddComponent<UIBookTexture>();
			page.mainTexture = new Texture2D(255, 101);
			page.transform.localPosition = new Vector3(10.4f, -3.6f, 0f);
			page.transform.localScale = new Vector3(-2f, 3f, 1f);
			// Odd texture sizes round up to even (255 to 256, 101 to 102). The position rounds to
			// whole units (10.4 to 10, -3.6 to -4). The scale becomes 1 in size, with x keeping
			// its minus sign.
			page.MakePixelPerfect();
			Assert.Equal(256, page.width);
			Assert.Equal(102, page.height);
			Assert.Equal(new Vector3(10f, -4f, 0f), page.transform.localPosition);
			Assert.Equal(new Vector3(-1f, 1f, 1f), page.transform.localScale);

			page.mainTexture = new Texture2D(256, 128);
			page.width = 200;
			page.height = 100;
			page.color = new Color(1f, 0.5f, 0f, 0.5f);
			Engine.Step();
			UIGeometry g = page.geometry;
			// Unfolded, the page is one quad over the whole 200 × 100 widget, written as the last
			// four vertices.
			Ui.Verts(g, g.verts.size - 4, -100, -50, -100, 50, 100, 50, 100, -50);   // unfolded: the whole page
			Ui.Near(1f, 1f, g.uvs[g.verts.size - 2]);
			// The colour is stored as bytes: 0.5 gives 127. A premultiplied shader multiplies the
			// colour by alpha, so 255 and 127 become 127 and 63.
			Assert.Equal(new Color32(255, 127, 0, 127), g.cols[0]);
			page.material = new Material(Shader.Find("Unlit/Premultiplied Colored"));
			Assert.True(page.premultipliedAlpha);
			Engine.Step();
			Assert.Equal(new Color32(127, 63, 0, 127), g.cols[0]);
			page.material = new Material(Shader.Find("Unlit/Transparent Colored"));
			Assert.False(page.premultipliedAlpha);

			page.fingerAmount = new Vector3(-30f, 0f, 0f);   // right edge folded 30 in: the fold at x 70
			Engine.Step();
			Assert.Equal(4, g.verts.size);
			Ui.Verts(g, 0, -100, -50, -100, 50, 70, 50, 70, -50);
			// The fold's u is (70 + 100) / 200 = 0.85.
			Assert.Equal(0.85f, g.uvs[2].x, 3);
			page.fingerAmount = new Vector3(30f, 0f, 0f);
			Engine.Step();
			// Folding from the left puts the fold at -70, with u = 30 / 200 = 0.15.
			Ui.Verts(g, 0, -70, 50, 100, 50, 100, -50, -70, -50);
			Assert.Equal(0.15f, g.uvs[0].x, 3);
			page.fingerAmount = new Vector3(-20f, -20f, 0f);   // top right corner: fold 40 from it on both edges
			Engine.Step();
			Assert.Equal(8, g.verts.size);
			// The fold cuts the top edge at x 60 and the right edge at y 10, leaving two quads and
			// eight vertices.
			Ui.Verts(g, 0, -100, 10, -100, 50, 60, 50, 100, 10, -100, -50, -100, 10, 100, 10, 100, -50);

			page.invert = true;   // the turned-over flap: the corner lands at corner + 2 * fingerAmount
			Engine.Step();
			Ui.Verts(g, 0, 60, 10, 60, 50, 100, 10, 60, 10);
			page.fingerAmount = new Vector3(-30f, 0f, 0f);
			Engine.Step();
			// The flap runs from the fold at 70 to 70 - 30 = 40, and the page edge shows at u
			// 0.15.
			Ui.Verts(g, 0, 70, -50, 40, -50, 40, 50, 70, 50);
			Ui.Near(0f, 0f, g.uvs[1]);
			Assert.Equal(0.15f, g.uvs[0].x, 3);

			page.shadow = true;   // two strips meeting on the fold, u 0.5 along it, 30 wide as the fold is 30 in
			Engine.Step();
			Assert.Equal(8, g.verts.size);
			Ui.Verts(g, 0, 70, -50, 40, -50, 40, 50, 70, 50, 70, -50, 70, 50, 100, 50, 100, -50);
			Ui.Near(0.5f, 0f, g.uvs[0]);
			Ui.Near(1f, 1f, g.uvs[6]);
		}
	}

	public class HUDHeadTests : EngineTest
	{
		[Fact]
		public void HeadIsBuiltStyledAndShown()
		{
			// The atlas has three 84 × 9 sprites. lifeBarAtlas is static and shared, so it is set
			// back to null at the end.
			var atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
			foreach (string n in new[] { "back", "front", "Blood_divid" })
				atlas.spriteList.Add(new UISpriteData { name = n, width = 84, height = 9 });
			HUDHead.lifeBarAtlas = atlas;
			var head = new GameObject("Head").AddComponent<HUDHead>();
			head.lifeBarBackAtlasName = "back";
			head.lifeBarForeAtlasName = "front";
			head.effect = UILabel.Effect.Outline;
			head.Name = "Rex";
			head.NameColor = Color.red;
			head.EffectColor = Color.blue;
			head.LifeScale = 0.4f;
			head.SetVisible(true);

			// Create builds the name label and the back and front bar sprites as children, styled
			// from the values set above.
			head.Create();
			Transform t = head.transform;
			UILabel name = t.FindChild("name").GetComponent<UILabel>();
			UISprite back = t.FindChild("back").GetComponent<UISprite>(), front = t.FindChild("front").GetComponent<UISprite>();
			Assert.Equal("Rex", name.text);
			Assert.Equal(Color.red, name.color);
			Assert.Equal(Color.blue, name.effectColor);
			Assert.Equal(UILabel.Effect.Outline, name.effectStyle);
			Assert.True(name.enabled && name.gameObject.activeSelf);
			Assert.Equal(84, back.width);
			Assert.Equal(18, back.height);
			Assert.Equal(UIWidget.Pivot.Left, front.pivot);
			Assert.Equal(UISprite.Type.Filled, front.type);
			Assert.Equal(0.4f, front.fillAmount);
			Assert.True(back.enabled && front.enabled);
			Assert.Equal(30f, name.transform.localPosition.y);   // the shown bar raises the name
			head.SetNameVisible(false);
			Assert.False(name.gameObject.activeSelf);
			head.SetNameVisible(true);

			// LifeScale is clamped into 0 to 1 for the front's fill.
			head.LifeScale = -0.5f;
			Assert.Equal(0f, front.fillAmount);
			head.LifeScale = 1.7f;
			Assert.Equal(1f, front.fillAmount);

			head.SetLifeBarVisible(true);
			// Showing the bar a second time raises the name only once. Hiding lowers it to 10 and
			// disables both sprites.
			head.SetLifeBarVisible(true);
			Assert.Equal(30f, name.transform.localPosition.y);   // raised once
			head.SetLifeBarVisible(false);
			Assert.Equal(10f, name.transform.localPosition.y);
			Assert.False(back.enabled || front.enabled);
			head.SetLifeBarVisible(true);

			var fronts = new List<string>();
			// Types 1 to 5 give five front sprites, with 2 and 4 sharing the red boss sprite.
			// After them the back is enemy_blood_box and the name is white.
			for (int type = 1; type <= 5; type++)
			{
				head.SetLifeBarType(type);
				fronts.Add(front.spriteName);
				if (type == 1) Assert.Equal(new Vector3(0.6f, 0.5f, 1f), front.transform.localScale);
				if (type == 2) Assert.Equal(new Vector3(0.85f, 0.9f, 1f), front.transform.localScale);
			}
			Assert.Equal(new[] { "monster_blood", "boss_blood_red", "boss_blood_blue", "boss_blood_red", "people_blood" }, fronts);
			Assert.Equal("enemy_blood_box", back.spriteName);
			Assert.Equal(Color.white, name.color);
			UISprite[] slices = head.GetComponentsInChildren<UISprite>().Where(s => s.name.StartsWith("slice")).ToArray();
			// Three divider sprites sit at -20, 0 and 20.
			Assert.Equal(new[] { -20f, 0f, 20f }, slices.Select(s => s.transform.localPosition.x));
			head.SetLifeBarVisible(false);
			head.SetLifeBarVisible(true);
			// Hiding, showing and setting type 4 again still leaves three enabled dividers, not a
			// second set.
			head.SetLifeBarType(4);
			slices = head.GetComponentsInChildren<UISprite>().Where(s => s.name.StartsWith("slice")).ToArray();
			Assert.Equal(3, slices.Length);
			Assert.True(slices.All(s => s.enabled));

			// The colour switch swaps the front between two sprite names.
			head.SetLifeBarColor(true);
			Assert.Equal("boss_blood_red1", front.spriteName);
			head.SetLifeBarColor(false);
			Assert.Equal("red_box", front.spriteName);
			HUDHead.lifeBarAtlas = null;
		}
	}

	public class ViewModelTests : EngineTest
	{
		[Fact]
		public void ObjectsRegisterAndEventsReachTheHandlers()
		{
			var view = new GameObject("View");
			var vm = view.AddComponent<DKViewModel>();
			var rec = new Recorder();
			vm.EventHandle = rec;
			// The affix names a component class that is added on registering, here DKUIArgs.
			GameObject ok = Ui.Registered(view, "ok", "ok", "DKUIArgs");
			Ui.Registered(view, "ok2", "ok");
			GameObject inner = Ui.Child(view, "Inner");
			var innerVm = inner.AddComponent<DKViewModel>();
			GameObject x = Ui.Registered(Ui.Child(inner, "Row"), "x", "x");
			// A second registration under "ok" does not replace the first.
			Assert.Same(ok, vm["ok"]);   // the first to register keeps the key
			Assert.NotNull(ok.GetComponent<DKUIArgs>());
			// x registers with the nearest DKViewModel above it, so the outer one has no x. The
			// registration is logged.
			Assert.Same(x, innerVm["x"]);   // the nearest view model
			Assert.Null(vm["x"]);
			Assert.True(Logged("register key[x]"));

			ok.AddComponent<UIButton>().onClick.Add(new EventDelegate(vm, "OnClick"));
			var input = Ui.Child(view, "name").AddComponent<UIInput>();
			input.onSubmit.Add(new EventDelegate(vm, "OnSubmit"));
			var toggle = Ui.Child(view, "sound").AddComponent<UIToggle>();
			toggle.onChange.Add(new EventDelegate(vm, "OnChange"));
			GameObject slot = Ui.Child(view, "slot");
			slot.AddComponent<BoxCollider>();
			slot.AddComponent<DKUIDragDropItem>();
			GameObject target = Ui.Child(view, "target");

			Engine.Step();   // the toggle applies its start state
			ok.SendMessage("OnClick");
			Assert.Null(UIButton.current);
			input.Submit();
			toggle.gameObject.SendMessage("OnClick");
			vm.HandleOnPress(x);
			// Press then drag starts a drag-drop, with the collider off while dragging. The
			// hovered object at release is the drop target, and the collider is back on a frame
			// later.
			slot.SendMessage("OnPress", true);
			slot.SendMessage("OnDrag", new Vector2(5f, 0f));
			Assert.False(slot.GetComponent<Collider>().enabled);   // not hit while dragged
			UICamera.hoveredObject = target;
			slot.SendMessage("OnPress", false);
			UICamera.hoveredObject = null;
			Engine.Step();
			// The first entry comes from the toggle's start state, applied in the frame above.
			// UIButton.current is cleared once the click is handled.
			Assert.Equal(new[] { "change sound False", "click ok", "submit name", "change sound True", "press x", "start slot", "drop slot on target" }, rec.Log);
			Assert.True(slot.GetComponent<Collider>().enabled);   // and hit again once dropped
		}
	}

	public class StringIdTests : EngineTest
	{
		/// <summary>
		/// The object is made inactive so stringID is set before StringID wakes and reads it.
		/// </summary>
		static UILabel Label(string id, bool withLabel = true)
		{
			var go = new GameObject("L" + id);
			go.SetActive(false);
			UILabel label = withLabel ? go.AddComponent<UILabel>() : null;
			if (label != null) label.text = "raw";
			go.AddComponent<StringID>().stringID = id;
			go.SetActive(true);
			return label;
		}

		[Fact]
		public void LabelsTakeTheirStringsThroughTheReadHook()
		{
			StringID.read = null;
			// With no read hook the label keeps its text, and a warning names the ID. With no
			// UILabel at all, the ID is logged instead.
			Assert.Equal("raw", Label("1").text);
			Assert.True(Logged("Didn't set read function, Wrong at stringID1"));
			Label("3", false);
			Assert.True(Logged("UILabel, StringID:3"));
			try
			{
				StringID.read = id => "text " + id;
				UILabel label = Label("1");
				Assert.Equal("text 1", label.text);
				StringID sid = label.GetComponent<StringID>();
				// SetStringID reads the new ID's text straight away.
				sid.SetStringID("2");
				Assert.Equal("text 2", label.text);
				sid.SetStringID("1");
				Assert.Equal("text 1", label.text);
				label.text = "kept";
				// Setting the ID it already has skips the read, so the text set by hand stays.
				sid.SetStringID("1");   // the ID it shows: nothing to do
				Assert.Equal("kept", label.text);
			}
			finally { StringID.read = null; }
		}
	}

	public class ToggleAlphaTests : EngineTest
	{
		[Fact]
		public void ActiveSpritePulsesWhileOnAndTheToggleGoesOffWhenHidden()
		{
			var toggle = new GameObject("Toggle").AddComponent<UIToggle>();
			GameObject check = Ui.Child(toggle.gameObject, "Check");
			var sprite = check.AddComponent<UISprite>();
			var tween = check.AddComponent<TweenAlpha>();
			tween.enabled = false;
			// The fader listens to the toggle's changes and drives the tween on the check sprite.
			// With the toggle off after the first frame, alpha is 0.
			var fader = check.AddComponent<ToggleFinishedAlpha>();
			toggle.activeSprite = sprite;
			toggle.onChange.Add(new EventDelegate(fader, "OnChange"));
			Engine.Step();
			Assert.Equal(0f, sprite.alpha);

			toggle.gameObject.SendMessage("OnClick");
			Assert.Equal(UITweener.Style.PingPong, tween.style);
			// Turning on starts a ping-pong fade. After 1.5 s, alpha has risen toward 1 and come
			// partway back, between 0.3 and 0.7.
			Engine.Run(1.5f);   // up to 1 in a second, then back down
			Assert.InRange(sprite.alpha, 0.3f, 0.7f);
			Assert.True(tween.enabled);
			// Turning off puts alpha straight back to 0.
			toggle.gameObject.SendMessage("OnClick");
			Assert.Equal(0f, sprite.alpha);

			toggle.gameObject.SendMessage("OnClick");
			toggle.group = 4;   // a radio button: only hiding may switch it off
			// Hiding the object turns the toggle off even as a radio button, and optionCanBeNone
			// stays false.
			toggle.gameObject.SetActive(false);
			Assert.False(toggle.value);
			Assert.False(toggle.optionCanBeNone);
		}
	}

	public class LoadingViewTests : EngineTest
	{
		[Fact]
		public void SpinnerTurnsWhileOpen()
		{
			var go = new GameObject("LoadingView");
			Transform process = Ui.Child(Ui.Child(go, "container"), "process").transform;
			process.localEulerAngles = new Vector3(0f, 0f, 90f);
			// LoadingView.Instanse is set as soon as the component is added.
			var view = go.AddComponent<LoadingView>();
			Assert.Same(view, LoadingView.Instanse);
			go.SetActive(false);
			Engine.Step();

			view.open();
			Engine.Step();
			// The spinner turns from where it stood: 90 becomes 120 after one frame, and 150 after
			// a further half second.
			Assert.Equal(120f, process.localEulerAngles.z, 2);   // 30 degrees on from where it stood
			Engine.Run(0.5f);
			Assert.Equal(150f, process.localEulerAngles.z, 2);
			view.close();
			// After close, the view is inactive and the angle stays where it stopped.
			Engine.Run(1f);
			Assert.False(go.activeSelf);
			Assert.Equal(150f, process.localEulerAngles.z, 2);

			new GameObject("Main").AddComponent<MainPanelRoot>();
			var last = new GameObject("Main 2").AddComponent<MainPanelRoot>();
			// MainPanelRoot.go points at the most recently added root.
			Assert.Same(last.gameObject, MainPanelRoot.go);
		}
	}
}
