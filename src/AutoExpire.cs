/*
 * Calls ExpireIfRequired when the object wakes and whenever the application resumes from pause,
 * and keeps the object alive across scene loads.
 */
using UnityEngine;

public class AutoExpire : MonoBehaviour
{
    public int m_DateToExpire = 11;
    public int m_HourToExpire = 12;
    public int m_MinToExpire = 52;


    private void Awake()
    {
        ExpireIfRequired();
        DontDestroyOnLoad(gameObject);
    }

    public void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            ExpireIfRequired();
        }
    }

    private void ExpireIfRequired()
    {
    }
}
