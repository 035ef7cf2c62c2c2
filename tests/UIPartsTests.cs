/*
 * Unit tests for the UI building blocks. They run against an EngineLoop harness that clears the
 * scene and advances frames or seconds when asked. Make builds each component on an inactive
 * object, so its Inspector fields are filled before it wakes. Near compares positions within a
 * small tolerance. Each test starts with EngineLoop.Clear so objects from earlier tests cannot
 * leak in, builds its scene, steps the loop, and then asserts on the transforms, renderers, text
 * and loaded level that result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class UIPartsTests
{
	// A scene object: the component's Inspector fields are set before it wakes.
	internal static T Make<T>(string name, Transform parent, Action<T> inspector = null) where T : Component
	{
		GameObject go = new GameObject(name);
		// Deactivating first holds back Awake until SetActive(true), so the inspector callback
		// runs before the component first wakes; on an active object, Awake would run inside
		// AddComponent.
		go.SetActive(false);
		go.transform.parent = parent;
		T c = go.AddComponent<T>();
		if (inspector != null) inspector(c);
		go.SetActive(true);
		return c;
	}

	internal static void Near(Vector3 expected, Vector3 actual)
	{
		// Passes when the two points are less than 0.001 apart; on failure, the message shows both
		// vectors.
		Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual);
	}

	[Fact]
	public void UILabel_DrawsTextAndShadowOnTheScreensLayer()
	{
		EngineLoop.Clear();
		GameObject screen = new GameObject("screen");
		screen.layer = 8;
		Font font = new Font();
		font.material = new Material(Shader.Find("Text"));
		UILabel label = Make<UILabel>("label", screen.transform, l => { l.m_text = "Go"; l.m_setFromEditor = true; l.m_fontColor = Color.red; l.m_characterSize = 2; l.m_fontToBeUsed = font; });
		// One frame lets the label set up its text and its shadow child before the checks.
		EngineLoop.Frame(0.02f);

		TextMesh text = label.GetComponent<TextMesh>();
		Transform shadow = label.transform.Find("UILabelShadow");
		TextMesh shadowText = shadow.GetComponent<TextMesh>();
		Assert.Equal("Go", text.text);
		Assert.Equal("Go", shadowText.text);
		Assert.Equal(Color.red, text.color);
		Assert.Equal(UIDesign.SharedInstance().m_ShadowColor, shadowText.color);
		Assert.Equal(2f, shadowText.characterSize);
		Assert.Same(font.material, shadow.renderer.sharedMaterial);
		Vector2 offset = UIDesign.SharedInstance().m_ShadowOffset;
		// The shadow sits at the design's 2D offset and 0.1 along local z.
		Assert.Equal(new Vector3(offset.x, offset.y, 0.1f), shadow.localPosition);
		Assert.Equal(8, label.gameObject.layer);
		Assert.Equal(8, shadow.gameObject.layer);

		// With the shadow turned off, setText is expected to empty the shadow's text rather than
		// copy "Stop"; hiding the label also disables the shadow's renderer.
		label.m_needsTextShadow = false;
		label.setText("Stop");
		Assert.Equal("", shadowText.text);
		label.setVisiblity(false);
		Assert.False(label.isVisible());
		Assert.False(shadow.renderer.enabled);
	}

	// The overlay sits past the text's right end, or at the offset when the text ends at the pivot.
	[Theory]
	[InlineData(TextAnchor.MiddleCenter, 2.8f)]
	[InlineData(TextAnchor.MiddleRight, 0.3f)]
	[InlineData(TextAnchor.UpperRight, 0.3f)]
	[InlineData(TextAnchor.UpperLeft, 5.3f)]
	public void UILabelWithOverlay_OverlayFollowsTheText(TextAnchor anchor, float overlayX)
	{
		EngineLoop.Clear();
		Mesh quad = new Mesh();
		Material mat = new Material(Shader.Find("Unlit"));
		Texture2D coin = new Texture2D(8, 8);
		UILabelWithOverlay label = Make<UILabelWithOverlay>("coins", new GameObject("screen").transform, l => {
			l.m_anchorPoint = anchor; l.m_overlayOffsetFromCenter = new Vector3(0.3f, 0.1f, -0.1f);
			l.m_overlayMesh = quad; l.m_overlaysMat = mat; l.m_overlayTex = coin; });
		EngineLoop.Frame(0.02f);
		label.setText("12345");

		UIImageView overlay = label.overlayViewRef;
		Assert.Same(label.transform, overlay.transform.parent);
		// With an offset x of 0.3, the expected values imply that "12345" is 5 units wide. A left
		// anchor ends the text at 5, giving 5.3; centred, it ends at 2.5, giving 2.8; right
		// anchors end at the pivot, giving 0.3.
		Assert.Equal(overlayX, overlay.transform.localPosition.x, 4);
		Assert.Equal(0.1f, overlay.transform.localPosition.y);
		Assert.Same(quad, overlay.GetComponent<MeshFilter>().sharedMesh);
		Assert.Same(mat, overlay.renderer.sharedMaterial);
		// The overlay texture is expected on the shared material's _MainTex, so it is visible
		// through any renderer using that material.
		Assert.Same(coin, mat.GetTexture("_MainTex"));
	}

	[Fact]
	public void UIImageView_ShowsInspectorArtUnlessPropertiesAreSet()
	{
		EngineLoop.Clear();
		Transform screen = new GameObject("screen").transform;
		Mesh quad = new Mesh();
		Material mat = new Material(Shader.Find("Unlit"));
		Texture2D tex = new Texture2D(4, 4);
		UIImageView image = Make<UIImageView>("image", screen, i => { i.m_useMesh = quad; i.m_materialUsed = mat; i.m_useTex = tex; });
		// No frame is stepped: the Inspector mesh, material and texture are expected to be applied
		// as soon as the object wakes.
		Assert.Same(quad, image.GetComponent<MeshFilter>().sharedMesh);
		Assert.Same(mat, image.renderer.sharedMaterial);
		Assert.Same(tex, mat.GetTexture("_MainTex"));

		UIImageView kept = Make<UIImageView>("kept", screen, i => { i.m_useMesh = quad; i.m_propertiesAreSet = true; });
		// With m_propertiesAreSet true, the Inspector mesh is not applied and the filter stays
		// empty.
		Assert.Null(kept.GetComponent<MeshFilter>().sharedMesh);
	}

	[Fact]
	public void UICommon_PlacesListedElementsFromTheDesign()
	{
		EngineLoop.Clear();
		// The camera's view is 320 high at aspect 1.5, so it spans ±480 by ±320 around its
		// position.
		Camera cam = new GameObject(Constants.cUI_OrthoCameraName).AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 320;
		cam.aspect = 1.5f;
		GameObject screen = new GameObject("CommonUI");
		// The screen stays inactive while its children are made, so the children and UICommon wake
		// together once it is switched on.
		screen.SetActive(false);
		screen.layer = 9;
		UIElement header = Make<UIElement>("Header", screen.transform);
		UIElement back = Make<UIElement>("Back", screen.transform);
		UIElement other = Make<UIElement>("Other", screen.transform);
		header.transform.position = new Vector3(0, 0, 5);
		other.transform.position = new Vector3(1, 2, 3);
		screen.AddComponent<UICommon>().m_activitySpinnerGO = new GameObject("spinner");
		screen.SetActive(true);
		EngineLoop.Frame(0.02f);

		// 268.8 is 0.84 of the 320 half-height and -403.2 is 0.84 of the 480 half-width (320 ×
		// 1.5). The header keeps its z of 5, the back element ends at z 0, and "Other" is left
		// where it was.
		Near(new Vector3(0, 268.8f, 5), header.transform.position);
		Near(new Vector3(-403.2f, 268.8f, 0), back.transform.position);
		Assert.Equal(new Vector3(1, 2, 3), other.transform.position);
		// Placed elements take the screen's layer 9.
		Assert.Equal(9, back.gameObject.layer);
	}

	[Fact]
	public void BlinkUILabel_ShowsTwoTicksHidesOne()
	{
		EngineLoop.Clear();
		UILabel label = Make<UILabel>("blink", new GameObject("screen").transform, l => l.gameObject.AddComponent<BlinkUILabel>());
		bool[] seen = new bool[5];
		// Starting half a second in puts each sample midway through a one-second tick, away from
		// tick edges; the samples at 0.5, 1.5, 2.5, 3.5 and 4.5 s are expected to read shown,
		// hidden, shown, shown, hidden.
		EngineLoop.Run(0.5f);
		for (int i = 0; i < 5; i++)
		{
			seen[i] = label.isVisible();
			EngineLoop.Run(1);
		}
		Assert.Equal(new[] { true, false, true, true, false }, seen);
		label.GetComponent<BlinkUILabel>().enabled = false;
		// Once the blinker is disabled, the label is left visible.
		EngineLoop.Run(2);
		Assert.True(label.isVisible());
	}

	// A starting list hands its window to its clip camera.
	static void ListWindow(Camera cam, Rect window)
	{
		// A null parent makes the list a root object; its rows parent, clip camera and window are
		// set before it wakes, and the frame after lets it start.
		Make<UIVerticalScrollView>("List", null, l => { l.subviewsParentGO = new GameObject("Rows"); l.m_clipCamera = cam; l.m_windowRect = window; });
		EngineLoop.Frame(0.02f);
	}

	[Fact]
	public void ScrollViewCameraBehaviour_FitsCameraToClampedWindow()
	{
		EngineLoop.Clear();
		Camera cam = new GameObject("scrollCam").AddComponent<Camera>();
		cam.transform.position = new Vector3(0, 0, -10);
		cam.gameObject.AddComponent<ScrollViewCameraBehaviour>();
		// The window reaches 0.1 past the left edge, so the camera rect is clamped to x 0 and
		// width 0.4.
		ListWindow(cam, new Rect(-0.1f, 0.25f, 0.5f, 0.5f));

		Rect r = cam.rect;
		Near(new Vector3(0, 0.25f, 0.4f), new Vector3(r.x, r.y, r.width));
		Assert.Equal(0.5f, r.height, 4);
		// Against a full view 320 high at aspect 1.5, half the height gives size 160, and 0.4 ×
		// 1.5 / 0.5 gives aspect 1.2.
		Assert.Equal(160f, cam.orthographicSize, 3);
		Assert.Equal(1.2f, cam.aspect, 4);
		// The window's centre sits at 0.2 of a 960-wide view, so x is (0.2 − 0.5) × 960 = −288; y
		// is centred at 0 and z stays −10.
		Near(new Vector3(-288, 0, -10), cam.transform.position);
	}

	[Fact]
	public void UIScrollViewCameraBehaviour_ZoomsProjectionOntoWindow()
	{
		EngineLoop.Clear();
		Camera cam = new GameObject("listCam").AddComponent<Camera>();
		cam.orthographic = true;
		Matrix4x4 full = cam.projectionMatrix;
		cam.gameObject.AddComponent<UIScrollViewCameraBehaviour>();
		ListWindow(cam, new Rect(0.5f, 0.5f, 0.6f, 0.5f));

		Rect r = cam.rect;
		// The width of 0.6 past x 0.5 is clamped to 0.5, leaving the upper right quarter of the
		// screen.
		Near(new Vector3(0.5f, 0.5f, 0.5f), new Vector3(r.x, r.y, r.width));
		// The upper right quarter of the full view now fills the window.
		foreach (Vector3 p in new[] { new Vector3(1, 2, -5), new Vector3(-3, 0.5f, -5) })
		{
			Vector3 before = full.MultiplyPoint(p), after = cam.projectionMatrix.MultiplyPoint(p);
			// The quarter's inner edge at 0.5 maps to 0 and the outer edge at 1 stays 1, which is
			// x' = 2x − 1; y follows the same rule.
			Assert.Equal(2 * before.x - 1, after.x, 4);
			Assert.Equal(2 * before.y - 1, after.y, 4);
		}
	}

	[Fact]
	public void OrthoCamera_SetsTheUIViewAndWaits()
	{
		EngineLoop.Clear();
		Camera cam = new GameObject("OrthoCamera").AddComponent<Camera>();
		OrthoCamera ortho = cam.gameObject.AddComponent<OrthoCamera>();
		// After one frame the camera has the 1.5 aspect and 320 size, and the behaviour has
		// disabled itself.
		EngineLoop.Frame(0.02f);
		Assert.Equal(1.5f, cam.aspect);
		Assert.Equal(320f, cam.orthographicSize);
		Assert.False(ortho.enabled);
	}

	// The bar fills over several frames before the level changes; with no requested scene the
	// loading screen goes to the menus.
	[Theory]
	[InlineData(null, "UI")]
	public void SceneLoader_GoesThroughTheLoadingScene(string requested, string loaded)
	{
		EngineLoop.Clear();
		// Loading goes to LoadingScene first, whatever the requested scene.
		SceneLoader.LoadScene(requested);
		EngineLoop.Frame(0.02f);
		Assert.Equal("LoadingScene", Application.loadedLevelName);

		TextMesh caption = new GameObject("caption").AddComponent<TextMesh>();
		Transform bar = new GameObject("bar").transform;
		bar.localScale = new Vector3(3, 1, 1);
		// The loader is made only once the loading scene is up. The bar starts at x scale 3, so
		// the first sample shows it was reset to 0.
		SceneLoader loader = Make<SceneLoader>("loader", null, l => { l.m_LoadingText = caption; l.m_LoadingBar = bar; });
		// The bar's fill, frame by frame, while the loading screen lasts.
		List<float> fills = new List<float>();
		// The 60-frame cap ends the loop even if the level never changes.
		while (Application.loadedLevelName == "LoadingScene" && fills.Count < 60)
		{
			EngineLoop.Frame(0.02f);
			fills.Add(bar.localScale.x);
		}

		Assert.Equal(loaded, Application.loadedLevelName);
		// Unity reports a destroyed object as equal to null, so this checks that the loader went
		// away with the loading scene.
		Assert.True(loader == null);
		Assert.NotEqual("", caption.text);
		Assert.Equal(new Vector3(0, 1, 1), new Vector3(fills[0], bar.localScale.y, bar.localScale.z));
		// The loading screen lasted from 3 to 59 frames, and the fill rose on every one of them.
		Assert.InRange(fills.Count, 3, 59);
		for (int i = 1; i < fills.Count; i++) Assert.True(fills[i] > fills[i - 1], string.Join(", ", fills));
	}
}
