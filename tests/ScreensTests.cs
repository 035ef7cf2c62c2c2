/*
 * Tests for the UI kit's buttons, screens, scroll lists and list rows. Each test clears the engine
 * loop and builds objects in code: parts start inactive, get their fields set, then are switched
 * on or stepped through frames. Touches, button actions and the Escape key drive the screens
 * through a UICentralisedProcessor, and the assertions read back tints, materials, label texts,
 * row positions and which screens are shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static UIPartsTests;

// Buttons, screens and scroll lists of the UI kit, built as a menu scene holds them.
public class ScreensTests
{
	/// <summary>
	/// A fresh processor is built in each test that needs one, after EngineLoop.Clear has emptied
	/// the scene.
	/// </summary>
	static UICentralisedProcessor Processor()
	{
		return new GameObject("UICentralisedProcessor").AddComponent<UICentralisedProcessor>();
	}

	// A button on a 100 by 40 mesh pivoted at its lower left corner; still asleep.
	static UITabButton Button(string name, Component parent, Type kind)
	{
		// The object stays inactive until the caller has set the button's fields and switches it
		// on.
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.transform.parent = parent.transform;
		go.AddComponent<MeshFilter>().mesh = new Mesh { vertices = new[] { Vector3.zero, new Vector3(100, 40, 0) } };
		UITabButton button = (UITabButton)go.AddComponent(kind);
		// The "as" cast gives null when the parent is not a UIController, as with the UICommon
		// parent in the back-button test.
		button.m_parentUIController = parent as UIController;
		return button;
	}

	/// <summary>
	/// The touch is reported on the button's own object; reporting it on another object leaves the
	/// tint unchanged.
	/// </summary>
	static void Touch(UITabButton b, TouchPhase phase) { b.onTouchDetection(b.gameObject, new[] { new TouchPrint(phase) }); }
	static Color Tint(UITabButton b) { return b.GetComponent<MeshFilter>().mesh.colors[0]; }
	static UIController Screen(string name) { return Make<UIController>(name, null); }
	static bool Shown(Component c) { return c.gameObject.activeSelf; }
	static string Text(UILabel l) { return l.GetComponent<TextMesh>().text; }

	static T List<T>(Transform parent) where T : UIVerticalScrollView
	{
		// Every list made here uses a row template that carries a UIScrollViewSubView, rows 100
		// high, each row shifted 0.2 sideways per unit of height.
		GameObject row = GameObject.CreatePrefab("Row");
		row.AddComponent<UIScrollViewSubView>();
		return Make<T>("List", parent, l => {
			l.m_subviewGO = row;
			l.subviewsParentGO = new GameObject("Rows");
			l.m_subViewHeight = 100;
			l.m_horizontalShiftPerUnitHeightShift = 0.2f;
		});
	}

	[Fact]
	public void TabButton_HighlightsWhileTouched_AndKeepsItsSelectedLook()
	{
		EngineLoop.Clear();
		Processor();
		UIController menu = Screen("Menu");
		Material on = new Material(Shader.Find("On")), off = new Material(Shader.Find("Off"));
		UITabButton tab = Button(ButtonsDB.cLeaderboard_DailyTab, menu, typeof(UITabButton));
		tab.m_selectedStateMaterial = on; tab.m_unSelectedStateMaterial = off;
		tab.m_textOffsetFromCenter = new Vector3(0, -5, 0);
		tab.transform.localPosition = new Vector3(200, 100, 0);
		tab.gameObject.SetActive(true);
		EngineLoop.Frame(0.02f);
		// The label sits at the mesh centre (50, 20) plus the text offset (0, -5), giving (50,
		// 15); the button's own position of (200, 100) is not part of this local position.
		Assert.Equal(new Vector3(50, 15, 0), tab.labelRef.transform.localPosition);

		// This touch names the menu's object instead of the button's, so the tint stays white.
		tab.onTouchDetection(menu.gameObject, new[] { new TouchPrint(TouchPhase.Began) });
		Assert.Equal(Color.white, Tint(tab));
		Touch(tab, TouchPhase.Began);
		Assert.Equal(Color.gray, Tint(tab));
		Touch(tab, TouchPhase.Canceled);
		Assert.Equal(Color.white, Tint(tab));

		// A tab starts selected: only a change of state, or a forced one, swaps the material.
		tab.SetSelected(true);
		// The tab already counts as selected, so this call changes nothing and no material is set.
		Assert.Null(tab.renderer.sharedMaterial);
		tab.SetSelected(true, true);
		Assert.Same(on, tab.renderer.sharedMaterial);
		tab.SetSelected(false);
		Assert.Same(off, tab.renderer.sharedMaterial);

		// A disabled button dims its label to mid-gray and the unselected material's main colour
		// to dark gray, both at alpha 0.3.
		tab.ChangeButtonState(false);
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.3f), tab.labelRef.GetComponent<TextMesh>().color);
		Assert.Equal(new Color(0.1f, 0.1f, 0.1f, 0.3f), off.GetColor("_MainColor"));
	}

	// Each callback kind acts on the press, then calls its listeners once.
	[Theory]
	[InlineData(typeof(UIButtonWithCallback))]
	[InlineData(typeof(UILabeledButtonWithCallback))]
	[InlineData(typeof(UILabeledButtonWithOverlayAndCallback))]
	public void CallbackButtons_CallTheirListenersAfterThePress(Type kind)
	{
		EngineLoop.Clear();
		UICentralisedProcessor processor = Processor();
		UIController home = Screen("Home"), menu = Screen("Menu");
		UITabButton back = Button(ButtonsDB.cGeneral_SubMenuBackBtn, menu, kind);
		back.gameObject.SetActive(true);
		processor.pushController(home, menu);
		EngineLoop.Frame(0.02f);
		int calls = 0;
		bool shownAtCall = true;
		// The handler records whether the menu was still shown at the moment of the call; false
		// means the press had already left the menu before the listeners ran.
		Action heard = () => { calls++; shownAtCall = Shown(menu); };
		// The event is looked up by name on the concrete type, so each button kind supplies its
		// own callBackOnButtonPressed; the delegate is rebuilt from the Action's target and method
		// to match that event's handler type.
		var e = kind.GetEvent("callBackOnButtonPressed");
		e.AddEventHandler(back, Delegate.CreateDelegate(e.EventHandlerType, heard.Target, heard.Method));
		// A touch that only begins does not fire the callback; the ended touch does.
		Touch(back, TouchPhase.Began);
		Assert.Equal(0, calls);
		Touch(back, TouchPhase.Ended);
		Assert.Equal(1, calls);
		Assert.False(shownAtCall);
	}

	[Fact]
	public void OverlayButton_PutsItsImageAtTheMeshCentre()
	{
		EngineLoop.Clear();
		Processor();
		UIController store = Screen("Store");
		var buy = (UILabeledButtonWithOverlay)Button(ButtonsDB.cAccessoryStore_BuyBtn, store, typeof(UILabeledButtonWithOverlay));
		Material mat = buy.m_overlaysMat = new Material(Shader.Find("Unlit"));
		buy.m_overlayMesh = new Mesh();
		buy.m_overlayTex = new Texture2D(8, 8);
		buy.m_overlayOffsetFromCenter = new Vector3(30, 0, -1);
		buy.transform.localPosition = new Vector3(200, 100, 0);
		buy.gameObject.SetActive(true);

		UIImageView overlay = buy.m_OverlayViewRef;
		// The overlay lands on the mesh centre (50, 20, 0) plus the offset (30, 0, -1), giving
		// (80, 20, -1).
		Assert.Equal(new Vector3(80, 20, -1), overlay.transform.localPosition);
		Assert.Same(buy.m_overlayMesh, overlay.GetComponent<MeshFilter>().sharedMesh);
		Assert.Same(mat, overlay.renderer.sharedMaterial);
		Assert.Same(buy.m_overlayTex, mat.GetTexture("_MainTex"));
	}

	[Fact]
	public void Credits_WaitScrollUpAndLeaveByThemselves()
	{
		EngineLoop.Clear();
		UICentralisedProcessor processor = Processor();
		UIController menu = Screen("Menu");
		CreditsUIController credits = Make<CreditsUIController>("Credits", null, c => {
			c.m_textPanel = new GameObject("Text"); c.m_speed = 100; c.m_startWait = 1; c.m_limitEnd = 150; });
		credits.gameObject.SetActive(false);
		processor.m_creditsScreenUIController = credits;
		Transform text = credits.m_textPanel.transform;
		text.position = new Vector3(5, 500, 0);

		// The About button opens the credits and puts the text panel back at the origin, whatever
		// its earlier position.
		processor.actionForButton(menu, new GameObject(ButtonsDB.cMenu_AboutBtn));
		Assert.Equal(Vector3.zero, text.position);
		// After the one-second start wait, one second at speed 100 moves the text to about y 100;
		// the range allows for frame timing.
		EngineLoop.Run(2);
		Assert.InRange(text.position.y, 90f, 105f);
		// At the end the text lingers for the start wait, then the screen below comes back.
		EngineLoop.Run(1);
		// A further second would carry the text to 200, but it stops at the end limit of 150,
		// which it reaches near 2.5 seconds.
		Assert.InRange(text.position.y, 150f, 152f);
		Assert.True(Shown(credits));
		// Lingering for the start wait from about 2.5 seconds means the credits close near 3.5
		// seconds, so they are still shown at 3 and hidden by 3.7.
		EngineLoop.Run(0.7f);
		Assert.False(Shown(credits));
		Assert.True(Shown(menu));
	}

	[Fact]
	public void Menu_HidesItsSubScreens()
	{
		EngineLoop.Clear();
		// Sub-screens are children of m_subUIControllers; disableAllSubUI switches those children
		// off.
		MenuUIController menu = Make<MenuUIController>("Menu", null, m => m.m_subUIControllers = new GameObject("SubUI"));
		UIController settings = Make<UIController>("Settings", menu.m_subUIControllers.transform);
		menu.disableAllSubUI();
		Assert.False(Shown(settings));
	}

	[Fact]
	public void UICommon_LendsItsButtonsToTheShownScreen()
	{
		EngineLoop.Clear();
		new GameObject(Constants.cUI_OrthoCameraName).AddComponent<Camera>().orthographic = true;
		UICentralisedProcessor processor = Processor();
		UIController home = Screen("Home"), store = Screen("Store");
		UITabButton back = null;
		UICommon common = Make<UICommon>("CommonUI", null, c => {
			// The buttons parent is the common object itself, so the back button made as its child
			// is one of the lent buttons.
			c.m_commonSubControllerButtonsParentGO = c.gameObject;
			c.m_activitySpinnerGO = new GameObject("Spinner");
			// The back button's parent is UICommon, not a UIController, so its
			// m_parentUIController stays null.
			back = Button(ButtonsDB.cStore_SubStoreBackBtn, c, typeof(UIButton));
			back.gameObject.SetActive(true);
		});
		common.showActivitySpinner();
		EngineLoop.Frame(0.02f);
		// One frame after the spinner is asked for, its object is inactive.
		Assert.False(common.m_activitySpinnerGO.activeSelf);

		// Back on Home, before and after the store was open, leaves Home shown.
		Touch(back, TouchPhase.Ended);
		// With the store pushed over Home, the same back button now pops the store and shows Home
		// again.
		processor.pushController(home, store);
		Touch(back, TouchPhase.Ended);
		Assert.False(Shown(store));
		Assert.True(Shown(home));
		Touch(back, TouchPhase.Ended);
		Assert.True(Shown(home));
	}

	[Fact]
	public void CostumeStore_OpensFromTheStoreMenu_AndTheBackKeyLeavesIt()
	{
		EngineLoop.Clear();
		UICentralisedProcessor processor = Processor();
		UIController store = Screen("Store");
		GameObject rider = GameObject.CreatePrefab("Rider");
		Make<SkinnedMeshRenderer>("Aamir3", new GameObject("mesh").transform).transform.parent.parent = rider.transform;
		CostumeUIController costumes = Make<CostumeUIController>("Costumes", null, c => {
			// One costume material and one accessory prefab; the prefab's nested skinned mesh is
			// placed two levels below the rider root.
			c.m_costumeMaterialsList = new[] { new Material((Shader)null) }; c.m_accessoryPrefabModelList = new[] { rider };
			c.m_AccessoryParent = new GameObject("Models"); });
		costumes.gameObject.SetActive(false);
		processor.m_costumeStoreUIController = costumes;

		// The store's costumes button opens the costume screen, which after a frame shows the
		// first accessory model.
		processor.actionForButton(store, new GameObject(ButtonsDB.cStore_CostumesBtn));
		EngineLoop.Frame(0.02f);
		Assert.True(costumes.m_AccessoryModelList[0].activeSelf);
		// Pressing Escape on the costume screen returns to the store it was opened from.
		Input.SetKeyDown(KeyCode.Escape);
		EngineLoop.Frame(0.02f);
		Assert.False(Shown(costumes));
		Assert.True(Shown(store));
	}

	[Fact]
	public void PowerupStore_ReopenedListsEachItemOnce_AndKeptRowsStayAbove()
	{
		EngineLoop.Clear();
		PowerupUIController store = Make<PowerupUIController>("Powerups", null, p => p.m_PowerupScrollView = List<UIVerticalScrollView>(p.transform));
		store.onEnter();
		EngineLoop.Frame(0.02f);
		// Entering a second time must not add the items again, so the count below stays 9.
		store.onEnter();
		EngineLoop.Frame(0.02f);

		UIVerticalScrollView list = store.m_PowerupScrollView;
		Transform rows = list.subviewsParentGO.transform;
		Assert.Equal(9, rows.childCount);
		Assert.Equal(Vector3.zero, rows.GetChild(0).localPosition);
		// Appending one row places it after the nine kept rows: index 9 is 900 down and 0.2 × 900
		// = 180 to the left.
		list.addSubviews(new object[] { new Dictionary<string, object>() }, false);
		Assert.Equal(10, rows.childCount);
		Assert.Equal(new Vector3(-180, -900, 0), rows.GetChild(9).localPosition);
		// Ten rows of 100 give a height of 1000, and the width is 0.2 × 1000 = 200.
		Assert.Equal(new Vector2(200, 1000), list.contentSize);
	}

	[Fact]
	public void SampleLists_FillTheirRowsOnStart()
	{
		EngineLoop.Clear();
		ObjectivesScrollview objectives = List<ObjectivesScrollview>(null);
		objectives.m_subviewcount = 60;
		StoreScrollview store = List<StoreScrollview>(null);
		store.m_subviewcount = 7;
		store.m_title = "Nitro";
		EngineLoop.Frame(0.02f);

		Transform rows = objectives.subviewsParentGO.transform;
		HashSet<int> stars = new HashSet<int>();
		for (int i = 0; i < 60; i++)
		{
			Assert.Equal(new Vector3(-20 * i, -100 * i, 0), rows.GetChild(i).localPosition);
			// Star counts are gathered over all 60 rows, and all three values 1, 2 and 3 must
			// appear among them.
			stars.Add((int)rows.GetChild(i).GetComponent<UIScrollViewSubView>().property["starcount"]);
		}
		Assert.Equal(new HashSet<int> { 1, 2, 3 }, stars);
		// Sixty rows of 100 give a height of 6000 and a width of 0.2 × 6000 = 1200.
		Assert.Equal(new Vector2(1200, 6000), objectives.contentSize);

		rows = store.subviewsParentGO.transform;
		for (int i = 0; i < 7; i++)
		{
			Dictionary<string, object> row = rows.GetChild(i).GetComponent<UIScrollViewSubView>().property;
			// Store rows start 40 to the right and then shift 20 left for every 100 down.
			Assert.Equal(new Vector3(40 - 20 * i, -100 * i, 0), rows.GetChild(i).localPosition);
			// The title comes from m_title, coins grow by 10 per row, and the level stops rising
			// at 5.
			Assert.Equal(new object[] { "Nitro", 10 * (i + 1), Math.Min(i, 5) }, new[] { row["title"], row["coins"], row["level"] });
		}
		Assert.Equal(new Vector2(100, 700), store.contentSize);
	}

	[Fact]
	public void Stars_LineUpAndFillTheFirstOnes()
	{
		EngineLoop.Clear();
		Material normal = new Material(Shader.Find("Star")), filled = new Material(Shader.Find("Filled"));
		GameObject star = GameObject.CreatePrefab("Star");
		star.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { Vector3.zero, new Vector3(20, 20, 0) } };
		star.AddComponent<MeshRenderer>();
		// The container's layer 5 is checked below on each created star.
		UIStars stars = Make<UIStars>("Stars", null, s => { s.m_Star = star; s.m_StarNormal = normal; s.m_StarFilled = filled; s.gameObject.layer = 5; });
		stars.transform.position = new Vector3(10, 5, 0);

		stars.SetStars(3);
		foreach (Transform t in stars.transform)
			Assert.Equal(5, t.gameObject.layer);
		// The third star lies 100 to the right of the container at the same height.
		Assert.Equal(new Vector3(110, 5, 0), stars.transform.GetChild(2).position);
		// A count of 5 exceeds the three stars and fills all of them; a count of 0 fills none.
		foreach (int count in new[] { 2, 5, 0 })
		{
			stars.setEnabledStars(count);
			for (int i = 0; i < 3; i++)
				Assert.Same(i < count ? filled : normal, stars.transform.GetChild(i).renderer.sharedMaterial);
		}
	}

	// Progress counts as an int or a rounded float; a special objective shows only its title.
	[Theory]
	[InlineData(4, false, 1, "6 to go", true)]
	[InlineData(6.6f, false, 0, "3 to go", false)]
	[InlineData(4, true, 1, "", false)]
	public void ObjectiveRow_ShowsWhatIsLeft(object progress, bool special, int state, string left, bool finished)
	{
		EngineLoop.Clear();
		GameObject star = GameObject.CreatePrefab("Star");
		star.AddComponent<MeshRenderer>();
		SubviewObjectiveScrollview row = Make<SubviewObjectiveScrollview>("Objective", null, r => {
			r.m_titleLabelRef = Make<UILabel>("Title", r.transform); r.m_remainingTragetLabelRef = Make<UILabel>("Left", r.transform);
			r.m_rightMarkRef = Make<UIImageView>("Mark", r.transform);
			r.m_rightMarkRef.gameObject.SetActive(false);
			r.m_starsComponents = Make<UIStars>("Stars", r.transform, s => s.m_Star = star);
		});
		// Ten is the target: an int progress of 4 leaves 6, a float of 6.6 rounds to 7 and leaves
		// 3, and a special objective shows no remaining text.
		row.property = new Dictionary<string, object> { { "stars", 2 }, { "inProgressTargetData", progress }, { "numericTarget", 10 },
			{ "title", "Pass 10 cars" }, { "curState", state }, { "isSpecialCase", special } };
		EngineLoop.Frame(0.02f);

		Assert.Equal("Pass 10 cars", Text(row.m_titleLabelRef));
		Assert.Equal(left, Text(row.m_remainingTragetLabelRef));
		Assert.Equal(2, row.m_starsComponents.transform.childCount);
		GameObject mark = row.m_rightMarkRef.gameObject;
		// Only the row with state 1 shows the right mark.
		Assert.Equal(finished, mark.activeSelf);
		Assert.Equal(0, mark.layer);
		// The mark starts on layer 0 and moves to layer 5 after a quarter of a second only when it
		// is shown.
		EngineLoop.Run(0.25f);
		Assert.Equal(finished ? 5 : 0, mark.layer);
	}

	// Names are cut to 16 characters before non-ASCII names turn into "player".
	[Theory]
	[InlineData(3, "Road King of the Highway\u00eb", true, "Road King of the")]
	[InlineData(12, "Zo\u00eb", false, "player")]
	[InlineData(-1, null, true, "-")]
	public void LeaderboardRow_ShowsRankNameAndScore(int rank, string name, bool mine, string shownName)
	{
		EngineLoop.Clear();
		SubviewLeaderboard row = Make<SubviewLeaderboard>("Rank", null, r => {
			r.m_rankLabel = Make<UILabel>("Rank", r.transform); r.m_nameLabel = Make<UILabel>("Name", r.transform);
			r.m_scoreLabel = Make<UILabel>("Score", r.transform); r.m_colorForLoggedInUser = Color.red; r.m_colorForOthers = Color.blue;
		});
		// A rank of -1 shows "-" for both rank and score; with a null name the name label shows
		// "-" too.
		row.property = new Dictionary<string, object> { { "rank", rank }, { "name", name }, { "score", 4200 }, { "isMine", mine } };
		EngineLoop.Frame(0.02f);

		Assert.Equal(rank == -1 ? "-" : rank.ToString(), Text(row.m_rankLabel));
		// The 25-character name is cut to its first 16, which removes the non-ASCII letter, so it
		// is kept; a short non-ASCII name becomes "player".
		Assert.Equal(shownName, Text(row.m_nameLabel));
		Assert.Equal(rank == -1 ? "-" : "4200", Text(row.m_scoreLabel));
		foreach (UILabel l in new[] { row.m_rankLabel, row.m_nameLabel, row.m_scoreLabel })
			Assert.Equal(mine ? Color.red : Color.blue, l.GetComponent<TextMesh>().color);
	}

	[Fact]
	public void FacebookUserRow_ShowsScoreAndPicture()
	{
		EngineLoop.Clear();
		Texture2D face = new Texture2D(4, 4);
		Material mat = new Material(Shader.Find("Unlit"));
		SubviewFacebookUser row = Make<SubviewFacebookUser>("Friend", null, r => {
			r.m_ScoreLabelRef = Make<UILabel>("Score", r.transform);
			r.m_UserImageView = Make<UIImageView>("Picture", r.transform, i => i.m_materialUsed = mat);
		});
		row.updateInformation(face, 1234567890123L);
		// The score is a long and is written in full, beyond the range of an int.
		Assert.Equal("1234567890123", Text(row.m_ScoreLabelRef));
		// The picture is set as the main texture of the image view's material.
		Assert.Same(face, mat.GetTexture("_MainTex"));
	}
}
