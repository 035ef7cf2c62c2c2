using UnityEngine;

public class UILabelWithOverlay : UILabel
{
    public Mesh m_overlayMesh;
    public Texture2D m_overlayTex;
    public Material m_overlaysMat;

    //distance of overlay from parent label
    public Vector3 m_overlayOffsetFromCenter;

    UIImageView m_overlayViewRef;

    public UIImageView overlayViewRef
    {
        set
        {
            m_overlayViewRef = value;
        }
        get
        {
            return m_overlayViewRef;
        }
    }

    public override void Awake()
    {
        // The label has to be built first: updateOverlayPosition relies on the text's
        // MeshRenderer.
        base.Awake();
        initOverlayView();
    }

    void initOverlayView()
    {
        if (m_overlayViewRef != null)
        {
            return;
        }

        GameObject obj = new GameObject( "Overlay" );
        obj.transform.parent = this.transform;
        m_overlayViewRef = obj.AddComponent<UIImageView>();
        m_overlayViewRef.setMesh( m_overlayMesh );
        m_overlayViewRef.setMaterial( m_overlaysMat );
        m_overlayViewRef.setTexture( m_overlayTex );
    }

    /// <summary>
    /// The overlay is repositioned every time the object is enabled.
    /// </summary>
    void OnEnable()
    {
        updateOverlayPosition();
    }

    public override void setText( string text )
    {
        base.setText( text );
        // The text width may have changed, so the overlay is moved.
        updateOverlayPosition();
    }

    public void updateOverlayPosition()
    {
        MeshRenderer meshRendererRef = GetComponent<MeshRenderer>( );
        if (meshRendererRef == null)
        {
            return;
        }

        Bounds parentLabelBounds = meshRendererRef.bounds;
        Vector3 useOffsetPosition;
        useOffsetPosition = Vector3.zero;
        // For MiddleRight the overlay sits at the offset from the pivot. Otherwise it is shifted
        // by half the text width. Example: text 2 units wide gives extents.x of 1; with an offset
        // x of 0.3 the result is 1.3.
        if (this.m_anchorPoint == TextAnchor.MiddleRight)
        {
            useOffsetPosition.x += m_overlayOffsetFromCenter.x;
        }
        else
        {
            useOffsetPosition.x += parentLabelBounds.extents.x + m_overlayOffsetFromCenter.x;
        }

        useOffsetPosition.y = m_overlayOffsetFromCenter.y;
        useOffsetPosition.z = m_overlayOffsetFromCenter.z;

        // The overlay is rebuilt if the reference was cleared or destroyed.
        if (m_overlayViewRef == null)
        {
            initOverlayView();
        }

        m_overlayViewRef.setOffsetFromCenter( useOffsetPosition );
    }
}
