/*
 * Scrolls the main texture horizontally by m_speed per second, wrapping the offset to zero once it
 * exceeds 1.
 */
using UnityEngine;

public class UVAnimation : MonoBehaviour
{
    public float m_speed = 2.0f;
    private Vector2 m_offset;

    void Update()
    {
        // offset texture
        m_offset.x += Time.deltaTime * m_speed;
        if (m_offset.x > 1)
            m_offset.x = 0;
        renderer.material.SetTextureOffset("_MainTex", m_offset);
    }
}
