/*
 * Checks the Windows Phone utility singleton's tiles and review request, the ads manager's
 * forwarding of native state messages, the objective banner's text and animation, mesh combining
 * by material, and the renderer stripper. Each test clears the engine loop first, builds only what
 * it needs and advances frames. Static fields such as Utilities.flipTile and
 * Sharing.reviewPageRequests show what the code sent to the platform.
 */
using System.Collections.Generic;
using Prime31.WinPhoneEssentials;
using UnityEngine;
using UnityPluginForWindowsPhone;
using Xunit;

public class OthersTests
{
	[Fact]
	public void WinPhoneUtilities_PinsAndRefreshesTilesAndAsksForReview()
	{
		EngineLoop.Clear();
		Utilities.flipTile = null;
		int reviews = Sharing.reviewPageRequests;
		WinPhoneUtilities phone = WinPhoneUtilities.SharedInstance();
		// The singleton is parented under the shared utility parent, and the same instance must
		// survive loading another level.
		Assert.Equal(Constants.cInterface_UtilityParent, phone.transform.parent.name);
		Application.LoadLevel("Game");
		EngineLoop.Frame(0.02f);
		Assert.Same(phone, WinPhoneUtilities.SharedInstance());

		// With no flip tile pinned yet, an update must create nothing.
		phone.UpdateFlipTile(new FlpTileData { Count = "1" });
		Assert.Null(Utilities.flipTile);
		// Creating the tile also records "True" under "FLPTILE" in PlayerPrefs.
		phone.CreateFlipTile(new FlpTileData { Title = "Run", Count = "3" });
		Assert.Equal("Run", Utilities.flipTile["Title"]);
		Assert.Equal("True", PlayerPrefs.GetString("FLPTILE"));
		phone.UpdateFlipTile(new FlpTileData { Title = "Run", Count = "4" });
		Assert.Equal("4", Utilities.flipTile["Count"]);
		Utilities.flipTile = null; // the player unpinned it
		// Once the tile is gone, an update does not pin it again.
		phone.UpdateFlipTile(new FlpTileData { Count = "5" });
		Assert.Null(Utilities.flipTile);

		phone.RateThisApplication();
		// Measured against the count read at the start, so earlier requests do not matter.
		Assert.Equal(reviews + 1, Sharing.reviewPageRequests);
		phone.UpdateStandardTile(1200);
		// The standard tile's back shows the score under a heading, and its count badge is reset
		// to 0.
		Assert.Equal("Your High Score \n\n1200", Tiles.applicationTile.backContent);
		Assert.Equal(0, Tiles.applicationTile.count);
	}

	[Fact]
	public void AdsManager_PassesNativeStatesToSubscribers()
	{
		EngineLoop.Clear();
		GameObject ads = new GameObject("AdsManager");
		ads.AddComponent<AdsManager>();
		// Sent before anyone subscribes, so this state must reach no listener.
		ads.SendMessage("VservState", "1");
		List<eAdsState> heard = new List<eAdsState>();
		// Removed in finally, so the static event keeps no listener after the test.
		AdsManager.OnVservInterstitialStateChanged listener = s => heard.Add(s);
		AdsManager.VservInterstitialStateChanged += listener;
		try
		{
			ads.SendMessage("VservState", "3");
			ads.SendMessage("VservState", "-2");
		}
		finally { AdsManager.VservInterstitialStateChanged -= listener; }
		// Each message's text arrives as the matching enum value, the negative one included.
		Assert.Equal(new[] { (eAdsState)3, (eAdsState)(-2) }, heard);
	}

	[Fact]
	public void ObjectiveNotification_ShowsTextAndStopsAtTheClipsEnd()
	{
		EngineLoop.Clear();
		GameObject go = new GameObject("ObjectiveNotification");
		// The clip plays on the animation the field names, here on a child.
		Animation anim = new GameObject("Banner").AddComponent<Animation>();
		anim.transform.parent = go.transform;
		// A 3-second clip, so it is still playing after 1 s; it stops only through
		// StopNotificationAnim, one frame later.
		anim.AddClip(new AnimationClip("ObjectiveNotification", 3f), "ObjectiveNotification");
		ObjectiveNotification note = go.AddComponent<ObjectiveNotification>();
		note.m_objectiveText = new GameObject("text").AddComponent<TextMesh>();
		note.m_Animation = anim;

		note.ShowObjectiveNotification("Collect 50 coins");
		Assert.Equal("Collect 50 coins", note.m_objectiveText.text);
		EngineLoop.Run(1);
		Assert.True(anim.IsPlaying("ObjectiveNotification"));
		note.StopNotificationAnim();
		EngineLoop.Frame(0.02f);
		Assert.False(anim.isPlaying);
	}

	/// <summary>
	/// A child with a one-triangle mesh of three vertices, rendered with the given material.
	/// </summary>
	static MeshRenderer Piece(Transform parent, Vector3 at, Material mat)
	{
		Mesh tri = new Mesh();
		tri.vertices = new[] { Vector3.zero, Vector3.right, Vector3.up };
		tri.triangles = new[] { 0, 1, 2 };
		GameObject go = new GameObject("piece");
		go.transform.parent = parent;
		go.transform.localPosition = at;
		go.AddComponent<MeshFilter>().sharedMesh = tri;
		MeshRenderer r = go.AddComponent<MeshRenderer>();
		r.sharedMaterial = mat;
		return r;
	}

	[Fact]
	public void CombineChildren_OneMaterialGoesOnTheParent()
	{
		EngineLoop.Clear();
		Transform props = new GameObject("props").transform;
		// Offset from the origin, with one piece also scaled by 2, so the pieces differ in place
		// and size.
		props.position = new Vector3(10, 0, 0);
		Material mat = new Material(Shader.Find("Diffuse"));
		MeshRenderer a = Piece(props, new Vector3(1, 0, 0), mat), b = Piece(props, new Vector3(0, 2, 0), mat);
		b.transform.localScale = new Vector3(2, 2, 2);
		props.gameObject.AddComponent<CombineChildren>();
		EngineLoop.Frame(0.02f);

		Assert.NotNull(props.GetComponent<MeshFilter>().sharedMesh);
		Assert.Same(mat, props.renderer.sharedMaterial);
		Assert.True(props.renderer.enabled);
		// A single material gives one combined mesh on the parent itself; the children's renderers
		// are switched off.
		Assert.False(a.enabled || b.enabled);
	}

	[Fact]
	public void CombineChildren_EachMaterialGetsAChildMesh()
	{
		EngineLoop.Clear();
		Transform props = new GameObject("props").transform;
		Material road = new Material(Shader.Find("Diffuse")), sign = new Material(Shader.Find("Diffuse"));
		Piece(props, Vector3.zero, road);
		Piece(props, Vector3.one, road);
		Piece(props, Vector3.zero, sign);
		MeshRenderer off = Piece(props, Vector3.zero, sign);
		off.enabled = false;
		props.gameObject.AddComponent<CombineChildren>();
		EngineLoop.Frame(0.02f);

		// Two materials leave the parent without a mesh filter and give it one "Combined mesh"
		// child per material.
		Assert.Null(props.GetComponent<MeshFilter>());
		Dictionary<Material, int> counts = new Dictionary<Material, int>();
		foreach (Transform t in props)
			if (t.name == "Combined mesh") counts[t.renderer.sharedMaterial] = t.GetComponent<MeshFilter>().sharedMesh.vertices.Length;
		// Road has two pieces of three vertices each, so 6. Sign has 3, because the disabled
		// renderer's piece is left out.
		Assert.Equal(6, counts[road]);
		Assert.Equal(3, counts[sign]);
		Assert.Equal(2, counts.Count);
	}

	[Fact]
	public void DiasableRenderers_StripsRenderedMeshesOnce()
	{
		EngineLoop.Clear();
		GameObject root = new GameObject("collider only");
		// Kept inactive while the children are built, so the stripper sees the finished hierarchy
		// when the root wakes.
		root.SetActive(false);
		MeshRenderer shown = Piece(root.transform, Vector3.zero, null);
		MeshRenderer hidden = Piece(root.transform, Vector3.zero, null);
		hidden.gameObject.SetActive(false);
		GameObject bare = new GameObject("bare");
		bare.transform.parent = root.transform;
		bare.AddComponent<MeshFilter>();
		root.AddComponent<DiasableRenderers>().m_disableRenderer = true;
		root.SetActive(true);
		EngineLoop.Frame(0.02f);

		foreach (MeshRenderer r in new[] { shown, hidden })
		{
			Assert.Null(r.gameObject.GetComponent<Renderer>());
			Assert.Null(r.gameObject.GetComponent<MeshFilter>());
		}
		// A mesh filter with no renderer beside it is left in place.
		Assert.NotNull(bare.GetComponent<MeshFilter>());
		// The stripper removes itself after one pass.
		Assert.Null(root.GetComponent<DiasableRenderers>());
	}
}
