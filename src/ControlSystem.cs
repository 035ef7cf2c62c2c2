using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's data system: counts launches, keeps the running session and the lifetime totals, and
/// serves the store lists from the shipped store data.
/// </summary>
public class ControlSystem : MonoBehaviour
{
	private const string cStoreDataFile = "StoreData.txt";

	static ControlSystem s_globalRef = null;

	private Dictionary<string,object> m_storeData = new Dictionary<string, object>();
	private SessionScore m_sessionScore = new SessionScore();
	private CumulativeScore m_cumulativeScore = new CumulativeScore();
	// Hits of the running session, counted by the hit object's tag.
	private Dictionary<string,int> m_sessionHits = new Dictionary<string, int>();

	/// <summary>
	/// Creates a holder object on first use; Awake keeps it alive across scene loads.
	/// </summary>
	public static ControlSystem SharedInstance()
	{
		if(null == s_globalRef)
		{
			GameObject go = new GameObject("ControlSystem");
			s_globalRef = go.AddComponent<ControlSystem>();
		}

		return s_globalRef;
	}

	/// <summary>
	/// Counts this launch, so the first launch reads 1, and loads the store lists.
	/// </summary>
	void Awake()
	{
		s_globalRef = this;
		DontDestroyOnLoad(gameObject);

		PlayerPrefs.SetInt(Constants.kPreference_LaunchCount, PlayerPrefs.GetInt(Constants.kPreference_LaunchCount) + 1);
		PlayerPrefs.Save();

		XmlParser.SharedInstance().loadFromResourceFolder(cStoreDataFile, ref m_storeData);
	}

	public int getTotalGamesPlayed()
	{
		return m_cumulativeScore.sessionCount;
	}

	public List<object> getCostumesAvailableInStore()
	{
		return m_storeData[ControlSystemConstants.kStoreCostumes] as List<object>;
	}

	public List<object> getStorePowerupItems()
	{
		return m_storeData[ControlSystemConstants.kStorePowerups] as List<object>;
	}

	/// <summary>
	/// Ends the running session: it is added to the lifetime totals and a new one begins.
	/// </summary>
	public void onSessionPause()
	{
		m_cumulativeScore.addSessionToCumulativeScore(m_sessionScore);
		m_sessionScore = new SessionScore();
		m_sessionHits.Clear();
	}

	/// <summary>
	/// Records a hit against the running session.
	/// </summary>
	public void onColliding(int layer, string tag, bool isCrash)
	{
		int hits = 0;
		m_sessionHits.TryGetValue(tag, out hits);
		m_sessionHits[tag] = hits + 1;
	}
}
