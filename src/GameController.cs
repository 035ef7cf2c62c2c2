using UnityEngine;

/// <summary>
/// The game scene's start. It shows the bike the player picked and hands it to every
/// OnNewBikeSelected subscriber. Subscribers listen from Awake; this script starts first in the
/// scripts' order, so the bike reaches them before their own Start reads it.
/// </summary>
public class GameController : MonoBehaviour
{
	public delegate void NewBikeSelected(BikeEssentialComponents selectedBike);
	public static event NewBikeSelected OnNewBikeSelected;

	/// <summary>
	/// Every bike of the scene, indexed by the value stored under Constants.kPreference_UsingBike.
	/// </summary>
	public BikeEssentialComponents[] m_bikes;

	private BikeEssentialComponents m_selectedBike;

	void Start()
	{
		int bikeIndex = PlayerPrefs.GetInt(Constants.kPreference_UsingBike);

		for (int i = 0; i < m_bikes.Length; i++)
		{
			m_bikes[i].setActive(i == bikeIndex);
		}
		m_selectedBike = m_bikes[bikeIndex];

		BikeSelected();
	}

	/// <summary>
	/// Starts a new run; ResetLevel calls this after the track is laid again.
	/// </summary>
	public void ResetComponent()
	{
		m_selectedBike.ResetComponent();
		// The crash scene slows time down.
		Time.timeScale = 1.0f;
		m_selectedBike.m_ChunckSensorRef.Init();
		// The audio reset leaves no scene, so the game music starts again from here.
		AudioManager.SharedInstance.OnEnteringGameScene();
		BikeSelected();
	}

	void BikeSelected()
	{
		if (OnNewBikeSelected != null)
		{
			OnNewBikeSelected(m_selectedBike);
		}
	}
}
