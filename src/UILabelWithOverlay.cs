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
        // Right anchors (column 2 of the anchor grid) end the text at the pivot, so the overlay sits
        // at the offset from it. Left anchors start the text there, so it is shifted by the whole
        // width, and centred ones by half. Example: text 2 units wide with an offset x of 0.3 gives
        // 0.3, 2.3 and 1.3.
        int anchorColumn = (int)this.m_anchorPoint % 3;
        if (anchorColumn == 2)
        {
            useOffsetPosition.x += m_overlayOffsetFromCenter.x;
        }
        else
        {
            useOffsetPosition.x += parentLabelBounds.extents.x * (anchorColumn == 0 ? 2 : 1) + m_overlayOffsetFromCenter.x;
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
