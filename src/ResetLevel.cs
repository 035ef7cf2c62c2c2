/*
 * Resets six game systems through their ResetComponent methods in a fixed order, then asks Unity
 * to unload assets that nothing references any more.
 */
using UnityEngine;

public class ResetLevel : MonoBehaviour {

    public AudioManager m_AudioManagerRef;
    public CChunkManager m_ChunkManagerRef;
    public GameController m_GameControllerRef;
    public HelicopterAttack m_HelicopterAttackComponentRef;
    public BikeFollower m_bikeFollowerComponentRef;
    public PolicePatrol m_policePatrolComponentRef;

    public void Reset()
    {
        m_AudioManagerRef.ResetComponent();
        m_ChunkManagerRef.ResetComponent();
        m_GameControllerRef.ResetComponent();
        m_HelicopterAttackComponentRef.ResetComponent();
        m_bikeFollowerComponentRef.ResetComponent();
        m_policePatrolComponentRef.ResetComponent();
        // Runs after the resets, so anything those components released can be unloaded. The call
        // works asynchronously.
        Resources.UnloadUnusedAssets();

    }
}
