using UnityEngine;

/// <summary>
/// A sponsor board: Init shows the picture of the given sponsor index from the Inspector list.
/// A sponsor without art gets a blank placeholder.
/// </summary>
public class Sponsor : MonoBehaviour
{
	public Material[] m_sponsorMaterials;

	private Material m_blankMaterial;

	public void Init(int inIndex)
	{
		Material material = null;
		if (inIndex >= 0 && inIndex < m_sponsorMaterials.Length)
		{
			material = m_sponsorMaterials[inIndex];
		}
		if (material == null)
		{
			if (m_blankMaterial == null)
			{
				m_blankMaterial = new Material(Shader.Find("Diffuse"));
			}
			material = m_blankMaterial;
		}
		renderer.sharedMaterial = material;
	}
}
