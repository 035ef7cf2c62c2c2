/*
 * Drives a layered engine sound from bike speed. Awake builds a child object with three looping
 * layers and a one-shot wall collision source. Each frame maps speed to a factor, eases it through
 * a sine curve into a virtual gear and a fraction within that gear, and then either lerps pitch
 * inside the gear's range or starts a short gear-shift coroutine. In the upper gears a fake mode
 * cycles an invented speed so the note keeps rising and dropping until the bike slows.
 */
using UnityEngine;
using System.Collections;

public class BikeSoundController : MonoBehaviour {

	public enum GearSoundSystem
	{
		m_SpeedBased,
		m_Fake,
	}

    public AudioClip m_D, m_E, m_L, m_WallCollision;
    
	public float m_DVolume = 1, m_EVolume = 1, m_LVolume = 1, m_WallCollision_Volume;

	private AudioSource m_DAudio, m_EAudio, m_LAudio, m_WallCollision_Audio;

    /// <summary>
    /// Shift length in seconds; Update leaves pitch alone while m_shiftingGear is set.
    /// </summary>
    private float m_gearShiftTime = 0.1f;
    private bool m_shiftingGear;
	/// <summary>
	/// m_topGear is the top of the Sinerp range, so a factor of 1 maps to gear 16.
	/// </summary>
	public int m_topGear = 16, m_gear;

	//			 Pitches
	private float m_idlePitch = 0.7f,
    			  m_startPitch = 0.85f,
                  m_lowPitch = 1.17f,
                  m_medPitch = 1.25f,
                  m_highPitchFirst = 1.65f,
                  m_highPitchSecond = 1.76f,
                  m_highPitchThird = 1.8f,
                  m_highPitchFourth = 1.86f,
                  m_shiftPitch = 1.44f,
				  m_prevPitchFactor;

	private GameObject m_BikeSoundObject;

	public BikeController m_BikeController;
	public float m_Bikespeed;

	public GearSoundSystem m_CurrentGearSoundSystem;
	private float m_fakespeed;
	private float m_PrebikeTopspeed;

	void Awake()
	{
		m_BikeSoundObject = new GameObject("BikeSound");
		m_BikeSoundObject.transform.parent = gameObject.transform;
		m_BikeSoundObject.transform.position = gameObject.transform.position + gameObject.transform.forward * 3f;
		// Puts the sound 5 units behind the bike on local z; TakeBikeSoundToForeGroundSlowly later
		// eases it forward.
		m_BikeSoundObject.transform.localPosition = Vector3.forward * -5f;
		
		m_DAudio = m_BikeSoundObject.AddComponent("AudioSource") as AudioSource;
		m_DAudio.loop = true;
		m_DAudio.clip = m_D;
		
		m_EAudio = m_BikeSoundObject.AddComponent("AudioSource") as AudioSource;
		m_EAudio.loop = true;
		m_EAudio.clip = m_E;
		
		m_LAudio = m_BikeSoundObject.AddComponent("AudioSource") as AudioSource;
		m_LAudio.loop = true;
		m_LAudio.clip = m_L;

        m_WallCollision_Audio = m_BikeSoundObject.AddComponent("AudioSource") as AudioSource;
        m_WallCollision_Audio.clip = m_WallCollision;
        // Plays only when PlaySidewallCollisionSound is called.
        m_WallCollision_Audio.playOnAwake = false;
	}
	
	void Start () 
	{
        m_DAudio.volume = m_DVolume * AudioManager.SharedInstance.m_Settings.m_SoundEffectsVolume;
        m_EAudio.volume = m_EVolume * AudioManager.SharedInstance.m_Settings.m_SoundEffectsVolume;
        m_LAudio.volume = m_LVolume * AudioManager.SharedInstance.m_Settings.m_SoundEffectsVolume;

        m_WallCollision_Audio.volume = m_WallCollision_Volume * AudioManager.SharedInstance.m_Settings.m_SoundEffectsVolume;

        // Stored volumes keep the settings scaling because SetVolume uses them as the per-frame
        // maximums: 1 with an effects volume of 0.6 becomes 0.6.
        m_DVolume = m_DVolume * AudioManager.SharedInstance.m_Settings.m_SoundEffectsVolume;
        m_EVolume = m_EVolume * AudioManager.SharedInstance.m_Settings.m_SoundEffectsVolume;
        m_LVolume = m_LVolume * AudioManager.SharedInstance.m_Settings.m_SoundEffectsVolume;

		m_DAudio.Play();
		m_EAudio.Play();
		m_LAudio.Play();
		m_CurrentGearSoundSystem = GearSoundSystem.m_SpeedBased;
	}

    public void ResetComponent()
    {
        m_CurrentGearSoundSystem = GearSoundSystem.m_SpeedBased;
        m_gear = 0;
        m_shiftingGear = false;
    }
	
    void Update()
	{
        m_Bikespeed = m_BikeController.rigidbody.velocity.magnitude;


        float pitchFactor = 0;

		if (m_CurrentGearSoundSystem ==	GearSoundSystem.m_SpeedBased)
		{
	        // Speed of 60 or more gives a factor of 1, and 30 gives 0.5.
	        pitchFactor = Mathf.Clamp01(m_Bikespeed / 60);
	        if (m_gear >= 5 && m_EAudio.pitch > 1.4f)
			{
				m_CurrentGearSoundSystem = GearSoundSystem.m_Fake;
				// The int overload of Random.Range returns an integer from 10 to 29.
				m_fakespeed = Random.Range(10,30);
				m_PrebikeTopspeed = m_Bikespeed;
			}	
		}
		else if (m_CurrentGearSoundSystem == GearSoundSystem.m_Fake)
		{
			// The fake speed climbs 1 per second; at 20 the factor is 0.4.
			m_fakespeed += Time.deltaTime;
			pitchFactor = Mathf.Clamp01(m_fakespeed / 50);
			
			if (m_gear >= 5 && m_EAudio.pitch > 1.6f)
			{
				// Above pitch 1.6 the fake speed is reset, so the note drops back and climbs again
				// like a shift.
				m_fakespeed = Random.Range(10,30);
			}
			
			// The mode returns to speed-based once real speed falls more than 2 below the speed
			// recorded on entering fake mode.
			if (m_Bikespeed < m_PrebikeTopspeed - 2)
			{
				m_CurrentGearSoundSystem = GearSoundSystem.m_SpeedBased;
			}
		}
		
        if (m_shiftingGear) return;

        // Example: factor 0.5 gives sin(π/4)·16 ≈ 11.31, so gear 11 and fraction 0.314. The curve
        // 0.3x + 0.7x² then gives 0.094 + 0.069 ≈ 0.163.
        float pitchSystem = Sinerp(0, m_topGear, pitchFactor);
        int currentGear = (int)pitchSystem;
        pitchSystem -= (int)pitchSystem;
        float fastGrow = pitchSystem;
        pitchSystem *= 0.3f;
        pitchSystem += fastGrow * 0.7f * Mathf.Clamp01(fastGrow);

        if (currentGear != m_gear)
        {
            if (currentGear > m_gear)
                StartCoroutine(GearShift(m_prevPitchFactor, pitchSystem, m_gear, true, currentGear));
            else
                StartCoroutine(GearShift(m_prevPitchFactor, pitchSystem, m_gear, false, currentGear));
        }
        else
        {
            float pitch = 0;
            // Gears 0 to 2 have their own ranges, and every gear from 3 up shares the m_medPitch
            // to m_highPitchFourth range.
            if (m_gear == 0)
                pitch = Mathf.Lerp(m_idlePitch, m_highPitchFirst, pitchSystem);
            else if (m_gear == 1)
                pitch = Mathf.Lerp(m_startPitch, m_highPitchSecond, pitchSystem);
            else if (m_gear == 2)
                pitch = Mathf.Lerp(m_lowPitch, m_highPitchThird, pitchSystem);
            else
                pitch = Mathf.Lerp(m_medPitch, m_highPitchFourth, pitchSystem);

            SetPitch(pitch);
            SetVolume(pitch);
        }

        // Kept as the starting fraction of the next upshift.
        m_prevPitchFactor = pitchSystem;
	}


   public void PlaySidewallCollisionSound()
    {
        m_WallCollision_Audio.Play();
    }

	float Coserp (float start, float end, float val)
	{
		return Mathf.Lerp(start, end, 1.0f - Mathf.Cos(val * Mathf.PI * 0.5f));
	}
	
	float Sinerp (float start, float end, float val)
	{
		// Eases out: it climbs fast at low values and flattens near 1.
		return Mathf.Lerp(start, end, Mathf.Sin(val * Mathf.PI * 0.5f));
	}

	void SetPitch (float pitch)
	{
		m_DAudio.pitch = pitch;
		m_EAudio.pitch = pitch;
		m_LAudio.pitch = pitch;
	}

	void SetVolume (float pitch)
	{
		// Maps pitch between 0.85 and 1.76 to 0–1, and Mathf.Lerp clamps it: pitch 1.305 gives
		// 0.5, so the D layer plays at half of m_DVolume.
		float relativePitch = Mathf.Lerp(0, 1, ((pitch - m_startPitch) / (m_highPitchSecond - m_startPitch)));
		m_DAudio.volume = Mathf.Lerp(0, m_DVolume, relativePitch);
		float evol = Mathf.Lerp(m_EVolume * 0.89f, m_EVolume, relativePitch);
		// Clamp01(1) is 1, so the E layer plays at 0.9 of a value between 0.89 and 1 times
		// m_EVolume.
		m_EAudio.volume = evol * 0.7f + evol * 0.2f * Mathf.Clamp01(1);
		m_LAudio.volume = m_LVolume;
	    
	}

	IEnumerator GearShift (float oldPitchFactor, float newPitchFactor, int oldGear, bool shiftUp, int newgear)
	{
        // The new gear is stored at once, so the next frame compares against it and does not
        // restart the shift.
        m_shiftingGear = true;

        m_gear = newgear;
        
        float timer = 0;
        float pitchFactor = 0;
        float newPitch = 0;

        if (shiftUp)
        {
            while (timer < m_gearShiftTime)
            {
                // On an upshift, pitch falls from the previous fraction toward m_lowPitch over the
                // shift. Leaving gear 0 uses m_highPitchFirst as the top; every other gear uses
                // m_highPitchSecond.
                pitchFactor = Mathf.Lerp(oldPitchFactor, 0, timer / m_gearShiftTime);


                if (oldGear == 0)
                    newPitch = Mathf.Lerp(m_lowPitch, m_highPitchFirst, pitchFactor);
                else
                    newPitch = Mathf.Lerp(m_lowPitch, m_highPitchSecond, pitchFactor);
                
                SetPitch(newPitch);
                SetVolume(newPitch);
                timer += Time.deltaTime;
                yield return null;
            }
        }
        else
        {

            while (timer < m_gearShiftTime)
            {
                pitchFactor = Mathf.Lerp(0, 1, timer / m_gearShiftTime);
                // On a downshift, pitch rises from 1.17 to 1.44 over the shift.
                newPitch = Mathf.Lerp(m_lowPitch, m_shiftPitch, pitchFactor);

                SetPitch(newPitch);
                SetVolume(newPitch);
                timer += Time.deltaTime;
                yield return null;
            }
        }

        // Releases Update to resume per-gear pitch control.
        m_shiftingGear = false;
    }

    public void TakeBikeSoundToForeGround()
    {
        StartCoroutine(TakeBikeSoundToForeGroundSlowly());
    }

    IEnumerator TakeBikeSoundToForeGroundSlowly()
    {
        Vector3 _carSoundLocalPos = m_BikeSoundObject.transform.localPosition;
        // Eases forward from -5 toward -1.9 rather than -2 so z actually passes -2 and the loop ends.
        while (_carSoundLocalPos.z < -2)
        {
            // Each frame closes a share of the remaining gap: at 60 fps that share is 0.05, so the
            // first step moves z from -5 to about -4.85.
            _carSoundLocalPos.z = Mathf.Lerp(_carSoundLocalPos.z, -1.9f, Time.deltaTime * 3f);
            m_BikeSoundObject.transform.localPosition = _carSoundLocalPos;
        
            yield return null;
        }
        
        yield break;

    }

}
