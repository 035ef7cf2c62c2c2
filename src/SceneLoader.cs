/*
 * Drives a loading screen. A static field carries the target scene name across a scene change;
 * Start shows a random tip and begins an asynchronous load of that scene; Update stretches the
 * bar's x scale to follow load progress. LoadScene is the entry point: it stores the name and
 * opens the scene named LoadingScene first. With no name stored, the loader falls back to the
 * scene named UI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneLoader : MonoBehaviour
{
    /// <summary>
    /// Static, so the value outlives the scene change made in LoadScene.
    /// </summary>
    public static string m_LoadSceneName;
    public TextMesh m_LoadingText;
    public Transform m_LoadingBar;
    private AsyncOperation m_loadsceneAsync = null;
    private bool m_isLoading = false;
    /// <summary>
    /// Fixed at 13 entries, and the random pick in UpdateLoadingScreenTexts depends on that count.
    /// </summary>
    private string[] m_LoadingCaptions = new string[13];

    void Awake()
    {
        m_LoadingCaptions[0] = "Race up Leader-board by upgrading" + '\n' + "Score Multiplier!";
        m_LoadingCaptions[1] = "Short of coins? Purchase Coin Packs from the shop.";        
        m_LoadingCaptions[2] = "Use Nitro PowerUp to reach extreme speeds" + '\n' + "but watch out for the walls!";
        m_LoadingCaptions[3] = "Upgrade Nitro for the super speedy ride on highways.";
        m_LoadingCaptions[4] = "The Magnet automatically attracts all nearby coins.";
        m_LoadingCaptions[5] = "Use Shields to survive collisions.";
        m_LoadingCaptions[6] = "Clear your way with powerful Sonic Pulse.";
        m_LoadingCaptions[7] = "Buy Shields from the Shop to survive crashes.";
        m_LoadingCaptions[8] = "The Shield makes you invincible";
        m_LoadingCaptions[9] = "2X Score Multiplier doubles the score gain while in use.";
        m_LoadingCaptions[10] = "Use HeadStart to skip ahead several metres.";
        m_LoadingCaptions[11] = "Use SaveMe immediately after a crash to get"+'\n'+" another chance!";
        m_LoadingCaptions[12] = "Use collected coins to upgrade PowerUps in Shop";

    }

    // Use this for initialization
    void Start()
    {
        // Starts the bar empty while keeping its y and z scale.
        m_LoadingBar.localScale = new Vector3(0, m_LoadingBar.localScale.y, m_LoadingBar.localScale.z);
        UpdateLoadingScreenTexts();
        if (m_LoadSceneName != null)
        {
            StartCoroutine("LoadRequestedScene");
        }
        else
        {
            m_LoadSceneName = "UI";
            StartCoroutine("LoadRequestedScene");
        }
    }

    /// <summary>
    /// Updates the loading screen texts once per call
    /// </summary>
    void UpdateLoadingScreenTexts()
    {
        // The integer overload excludes the upper bound, so indices run from 0 to 12.
        int indx = Random.Range(0, 13);
        var captionToDisplay = m_LoadingCaptions[indx];
        m_LoadingText.text = captionToDisplay;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_isLoading == true)
        {
            // Progress is snapped to tenths: 0.47 becomes 4.7, rounds to 5, and scales the bar to
            // 0.5.
            float progress = Mathf.Round(m_loadsceneAsync.progress * 10) / 10;
            m_LoadingBar.localScale = new Vector3(progress, m_LoadingBar.localScale.y, m_LoadingBar.localScale.z);
        }
    }

    public static void LoadScene(string sceneName)
    {
        m_LoadSceneName = sceneName;
        Application.LoadLevel("LoadingScene");
    }

    IEnumerator LoadRequestedScene()
    {
        m_isLoading = true;
        m_loadsceneAsync = Application.LoadLevelAsync(m_LoadSceneName);
        // Yielding the operation suspends the coroutine until loading finishes, while Update keeps
        // reading progress.
        yield return m_loadsceneAsync;
    } 
}
