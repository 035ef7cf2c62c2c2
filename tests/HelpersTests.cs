/*
 * Checks pure helper routines: HSV colour conversion both ways and hue blending; time,
 * feet-and-inch and word-wrap formatting; duplicating transform hierarchies, searching names that
 * contain namespaces and renaming them; and reflection reads of attributes, fields and properties.
 * Only the transform test creates scene objects, so only it clears the engine loop first.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class HelpersTests
{
	// One hue per 60-degree sector, and 360, which is red again.
	[Theory]
	[InlineData(30f, 1f, .5f, 0f)]
	[InlineData(90f, .5f, 1f, 0f)]
	[InlineData(150f, 0f, 1f, .5f)]
	[InlineData(210f, 0f, .5f, 1f)]
	[InlineData(270f, .5f, 0f, 1f)]
	[InlineData(330f, 1f, 0f, .5f)]
	[InlineData(360f, 1f, 0f, 0f)]
	public void ColorHSV_SectorsGiveTheirColourAndReadBack(float h, float r, float g, float b)
	{
		// At saturation and value 1, hue 30 lies halfway through the red-to-yellow sector, giving
		// (1, 0.5, 0).
		Color c = new ColorHSV(h, 1, 1).ToColor();
		Assert.Equal(r, c.r, 4);
		Assert.Equal(g, c.g, 4);
		Assert.Equal(b, c.b, 4);
		ColorHSV back = new ColorHSV(c);
		// Hue 360 reads back as 0, hence the modulo.
		Assert.Equal(h % 360, back.h, 3);
		Assert.Equal(1f, back.s);
	}

	[Fact]
	public void ColorHSV_GreyHasNoHueAndLerpBlendsHue()
	{
		// Equal channels have no chroma, so the hue reads -1 and the saturation 0. The 0.5 alpha
		// must survive the round trip unchanged.
		ColorHSV grey = new ColorHSV(new Color(.4f, .4f, .4f, .5f));
		Assert.Equal(-1f, grey.h);
		Assert.Equal(0f, grey.s);
		Color c = grey.ToColor();
		Assert.Equal(new[] { .4f, .4f, .4f, .5f }, new[] { c.r, c.g, c.b, c.a });
		// Red (0) to blue (240) passes through hue 120: green.
		Color mid = ColorHSV.Lerp(Color.red, Color.blue, .5f);
		Assert.Equal(new[] { 0f, 1f, 0f }, new[] { mid.r, mid.g, mid.b });
	}

	[Fact]
	public void StringHelpers_Format()
	{
		Assert.Equal("Max Speed", StringHelpers.CamelCaseToWords("maxSpeed"));
		// 3725.5 s is 62 min 5.5 s; the expected text keeps only the minutes past the hour.
		Assert.Equal("2:05.50", StringHelpers.FloatToTimeString(3725.5f));
		// 1 m is about 39.37 in, which is 3 ft 3 in.
		Assert.Equal("3' 3\"", StringHelpers.MetersToFeetInches(1));
		// Rounded before splitting, so no "60" seconds or "12" inches.
		Assert.Equal("1:00.00", StringHelpers.FloatToTimeString(59.999f));
		// 1.82 m is about 71.65 in, which rounds to 72, giving 6 ft 0 in.
		Assert.Equal("6' 0\"", StringHelpers.MetersToFeetInches(1.82f));
	}

	[Theory]
	[InlineData("hi\nthe quick brown fox", 10, "hi\nthe quick \nbrown fox \n")]
	[InlineData("hello world", 5, "hello \nworld \n")]
	public void StringHelpers_WrapBreaksLongLines(string text, int column, string wrapped)
	{
		// In both cases a line breaks after the word that brings it to or past the column: "the
		// quick " is exactly 10, and "hello " is 6 against a column of 5. Words keep their
		// trailing space, and a newline in the input starts a fresh line.
		Assert.Equal(wrapped, StringHelpers.Wrap(text, column));
	}

	[Fact]
	public void TransformHelpers_DuplicateFindAndNamespaces()
	{
		EngineLoop.Clear();
		Transform holder = new GameObject("holder").transform;
		Transform root = new GameObject("rig:root").transform;
		root.parent = holder;
		Transform arm = new GameObject("rig:arm").transform;
		arm.parent = root;
		arm.localPosition = new Vector3(1, 2, 3);
		arm.gameObject.layer = 5;
		Transform hand = new GameObject("rig:arm:hand").transform;
		hand.parent = arm;
		GameObject hidden = new GameObject("hidden");
		hidden.transform.parent = root;
		hidden.SetActive(false);

		// A count of 3 covers root, arm and hand; the inactive "hidden" child gets no copy. Copies
		// take the suffix, rebuild the same parent chain under the original holder, and keep local
		// position and layer.
		var dup = TransformHelpers.CreateDuplicateHierarchy(root, "_d");
		Assert.Equal(3, dup.Count);
		Transform dArm = dup.Find(t => t.name == "rig:arm_d");
		Assert.Same(holder, dup.Find(t => t.name == "rig:root_d").parent);
		Assert.Equal("rig:root_d", dArm.parent.name);
		Assert.Equal("rig:arm_d", dup.Find(t => t.name == "rig:arm:hand_d").parent.name);
		Assert.Equal(new Vector3(1, 2, 3), dArm.localPosition);
		Assert.Equal(5, dArm.gameObject.layer);

		// By default "hand" does not match "rig:arm:hand"; it matches only when namespaces are
		// ignored. "hidden" has no namespace, so the default mode finds it even though it is
		// inactive.
		Assert.Null(TransformHelpers.GetTransformInHierarchy("hand", root));
		Assert.Same(hand, TransformHelpers.GetTransformInHierarchy("hand", root, TransformHelpers.SearchNamespacesMode.Ignore));
		Assert.Same(hidden.transform, TransformHelpers.GetTransformInHierarchy("hidden", root));

		// Only the leading segment is replaced, so "rig:arm:hand" becomes "new:arm:hand".
		TransformHelpers.SetNamespace(new Component[] { arm, hand }, "new");
		Assert.Equal("new:arm", arm.name);
		Assert.Equal("new:arm:hand", hand.name);
	}

	class Probe { public int m_count = 3; internal float m_hidden = 1.5f; public string Name { get { return "p"; } } }

	[Fact]
	public void ReflectionX_ReadsAttributesFieldsAndProperties()
	{
		// The generic lookup returns an array: two RequireComponent attributes on UIImageView, and
		// none on a class that has none.
		Assert.Equal(2, typeof(UIImageView).GetCustomAttributes<RequireComponent>().Length);
		Assert.Empty(typeof(Probe).GetCustomAttributes<RequireComponent>());
		Probe p = new Probe();
		Assert.Equal(3, ReflectionX.GetFieldValue<int>(p, "m_count"));
		// The internal field is reached only with non-public instance flags; the public field
		// needs no flags.
		Assert.Equal(1.5f, ReflectionX.GetFieldValue<float>(p, "m_hidden", BindingFlags.NonPublic | BindingFlags.Instance));
		Assert.Equal("p", ReflectionX.GetPropertyValue<string>(p, "Name"));
	}
}
