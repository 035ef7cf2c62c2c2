/*
 * Shows a mesh with a material and texture. Awake fetches or adds the MeshFilter and MeshRenderer,
 * then, unless m_propertiesAreSet is true, applies the inspector mesh, material and texture. Each
 * setter ignores null and keeps the previous value.
 */
using UnityEngine;

[RequireComponent( typeof( MeshRenderer ) )]
[RequireComponent( typeof( MeshFilter ) )]
public class UIImageView : UIElement
{
    public Mesh     m_useMesh;
    public Texture2D m_useTex;
    public Material m_materialUsed;
    public bool     m_propertiesAreSet;

    MeshFilter m_meshFilterRef;
    MeshRenderer m_meshRendererRef;

    void Awake()
    {
        initImageview();
    }

    void initImageview()
    {
        // Makes repeated calls do nothing once the components are found.
        if (m_meshFilterRef)
        {
            return;
        }

        m_meshFilterRef     = GetComponent<MeshFilter>();
        m_meshRendererRef   = GetComponent<MeshRenderer>();

        if (m_meshFilterRef == null)
        {
            m_meshFilterRef = gameObject.AddComponent<MeshFilter>();
        }

        if (m_meshRendererRef == null)
        {
            m_meshRendererRef = gameObject.AddComponent<MeshRenderer>();
        }

        // When set, the inspector fields are not pushed and the components keep what they already
        // have.
        if (m_propertiesAreSet)
        {
            return;
        }

        setMesh( m_useMesh );
        // The material must come before the texture, because setTexture writes into the renderer's
        // current material.
        setMaterial( m_materialUsed );
        setTexture( m_useTex );
    }

    public void setTexture( Texture2D tex )
    {
        if (tex != null)
        {
            m_useTex = tex;
            // Because this is the shared material, every renderer using it gets this texture.
            m_meshRendererRef.sharedMaterial.SetTexture( "_MainTex", m_useTex );
        }
    }

    public void setMesh( Mesh mesh )
    {
        if (mesh != null)
        {
            m_useMesh = mesh;
            m_meshFilterRef.sharedMesh = m_useMesh;
        }
    }

    /**
    * Imageview has same anchor point as UIElement. Just shifted by 'offset'
    */
    public void setOffsetFromCenter( Vector3 offset )
    {
        // Local position, so the offset is relative to the parent.
        this.transform.localPosition = offset;
    }

    public void setMaterial( Material mat )
    {
        if (mat != null)
        {
            m_materialUsed = mat;
            m_meshRendererRef.sharedMaterial = mat;
        }
    }
}
