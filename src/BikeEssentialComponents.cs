/*
 * Bundles references to one bike's object and its components, so callers can switch the whole bike
 * on or off and reset its state through a single holder.
 */
using UnityEngine;

[System.Serializable]
public class BikeEssentialComponents
{
    public GameObject m_GameObjectRef;
    public Transform m_TransformRef;
    public BikeController m_BikeControllerRef;
    public TriggerCatcher m_TriggerCatcherRef;
    public CrashSceneController m_CrashControllerRef;
    public ChunkSensor m_ChunckSensorRef;
    public SaveMe m_SaveMeRef;

    public void setActive(bool enabled)
    {
        this.m_GameObjectRef.SetActive(enabled);
    }

    public void ResetComponent()
    {
        // Only the controller, trigger catcher and crash controller are reset, in that order. The
        // other references are left as they are.
        m_BikeControllerRef.ResetComponent();
        m_TriggerCatcherRef.ResetComponent();
        m_CrashControllerRef.ResetComponent();
    }
}
