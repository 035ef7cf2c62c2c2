/*
 * Checks two kinds of saved data. When the audio manager first wakes in the UI level it stores a
 * launch count of 1 and full volumes. A nested mix of dictionaries, lists and scalars written to a
 * temp file by XmlParser reads back equal under a comma-decimal culture. AssertSameData walks both
 * trees together to compare them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class DataTests
{
	// The audio manager as a scene holds it: its settings are filled in before it wakes.
	static AudioManager MakeAudioManager()
	{
		GameObject go = new GameObject("AudioManager");
		go.SetActive(false);
		AudioManager manager = go.AddComponent<AudioManager>();
		manager.m_Settings.m_MusicFadeInCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
		manager.m_Settings.m_MusicFadeOutCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f));
		manager.m_CurrentScene = AudioManager.eScene.Invalid;
		go.SetActive(true);
		return manager;
	}

	[Fact]
	public void FirstLaunchInUILevel_GivesFullMusicAndEffectVolumes()
	{
		EngineLoop.Clear();
		// One frame in the UI level runs before the manager is made, so it wakes in that level.
		Application.LoadLevel("UI");
		EngineLoop.Frame(0.02f);

		AudioManager manager = MakeAudioManager();

		Assert.Equal(1, PlayerPrefs.GetInt(Constants.kPreference_LaunchCount));
		Assert.Equal(1f, manager.MusicVolume);
		Assert.Equal(1f, manager.SoundEffectsVolume);
	}

	/// <summary>
	/// Dictionaries compare by count and then by each expected key's value, and lists by count and
	/// then by position. Anything else goes to Assert.Equal, so a value read back as another type
	/// fails, such as 1250 returned as a float.
	/// </summary>
	static void AssertSameData(object expected, object actual)
	{
		if (expected is Dictionary<string, object>)
		{
			Dictionary<string, object> e = (Dictionary<string, object>)expected, a = (Dictionary<string, object>)actual;
			// Equal counts, together with a lookup of every expected key (which throws if a key is
			// absent), mean the key sets match exactly.
			Assert.Equal(e.Count, a.Count);
			foreach (KeyValuePair<string, object> pair in e)
				AssertSameData(pair.Value, a[pair.Key]);
		}
		else if (expected is List<object>)
		{
			List<object> e = (List<object>)expected, a = (List<object>)actual;
			Assert.Equal(e.Count, a.Count);
			for (int i = 0; i < e.Count; i++)
				AssertSameData(e[i], a[i]);
		}
		else
		{
			Assert.Equal(expected, actual);
		}
	}

	[Theory]
	[InlineData(true)]
	public void XmlParser_RoundTripsNestedDataThroughDisk(bool encoded)
	{
		EngineLoop.Clear();
		Dictionary<string, object> saved = new Dictionary<string, object>
		{
			{ "player", "Rider" },
			{ "coins", 1250 },
			{ "best", 812.5f },
			{ "soundOn", true },
			{ "bikes", new List<object> { 1, 3, new Dictionary<string, object> { { "name", "Chopper" }, { "cost", 900 } } } },
			{ "stats", new Dictionary<string, object> { { "runs", 7 }, { "costume", new Dictionary<string, object> { { "name", "Racer" } } } } },
		};
		string path = Path.Combine(Path.GetTempPath(), "DataTests_" + Guid.NewGuid().ToString("N") + ".txt");
		// On a device that writes decimals with a comma.
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		// With a comma as the decimal separator, 812.5 would read back wrong if written by
		// culture. The finally block restores the culture and deletes the file even when an
		// assertion fails.
		CultureInfo.CurrentCulture = comma;
		try
		{
			XmlParser.SharedInstance().writeToDisk(path, saved, encoded);
			// When encoded, the plain name "Chopper" must not appear in the file text.
			Assert.Equal(encoded, !File.ReadAllText(path).Contains("Chopper"));

			Dictionary<string, object> loaded = null;
			Assert.True(XmlParser.SharedInstance().loadFromPathFromNonResourceFolder(path, ref loaded, encoded));
			AssertSameData(saved, loaded);
		}
		finally
		{
			File.Delete(path);
			CultureInfo.CurrentCulture = culture;
		}
	}
}
