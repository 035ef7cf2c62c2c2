/*
 * Marks a Unity object with a power-up kind, unknown by default, and Reset makes the object active
 * again.
 */
using UnityEngine;

public class CPowerUp : MonoBehaviour
{
	public enum ePowerUpType
	{												
		ePowerUp_CoinMagnet		= 0,		
		ePowerUp_MegaCoin		= 1,		
		ePowerUp_Nitro			= 2,
		ePowerUp_ScoreMultiplier= 3,
		ePowerUp_BririnexNitro		= 4,
		ePowerUp_UnKnown		= 5,
	}

	public ePowerUpType		m_powerUpType	= ePowerUpType.ePowerUp_UnKnown;

	public void Reset()
	{	
		gameObject.SetActive( true );
	}
}
