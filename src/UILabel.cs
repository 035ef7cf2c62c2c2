using UnityEngine;

/// <summary>
/// Text is drawn twice: by the TextMesh on this object and by a shadow TextMesh on a child object.
/// </summary>
public class UILabel : UIElement
{
    public Color      m_fontColor       = Color.white;
    public TextAnchor m_anchorPoint     = TextAnchor.MiddleCenter;
    public float      m_characterSize   = 1;
    public Font       m_fontToBeUsed;
    public string     m_text            = "Test"; //used in editor editor while setting editor

    public bool       m_needsTextShadow = true;
    public bool       m_setFromEditor;

    public TextAlignment m_textAlignement = TextAlignment.Left;

    TextMesh          m_labelTextMeshRef;
    MeshRenderer      m_fontRendererRef;
    TextMesh          m_shadowTextMeshRef;
    MeshRenderer      m_shadowsFontRendererRef;
    Transform         m_shadowTransformRef;

    public virtual void Awake()
    {
        initLabel();
    }

    public void initLabel()
    {
        // Runs once. A second AddComponent would add another TextMesh.
        if (m_labelTextMeshRef != null)
        {
            return;
        }

        // Adding a TextMesh also adds a MeshRenderer, which is why the renderer is fetched right
        // after.
        m_labelTextMeshRef = gameObject.AddComponent<TextMesh>();
        m_fontRendererRef = gameObject.GetComponent<MeshRenderer>();

        // The shadow must exist before the setters below, because each of them writes to both text
        // meshes.
        initialiseShadowComponent();

        setCharacterSize( m_characterSize );
        setAnchorPoint( m_anchorPoint );

        setFont( m_fontToBeUsed );
        setFontColor( m_fontColor );

        UIDesign design = UIDesign.SharedInstance();
        setShadowColor      ( design.m_ShadowColor );
        // This replaces the zero local position given when the shadow was created.
        setShadowOffset     ( design.m_ShadowOffset );

        setTextAlignment    ( m_textAlignement );
    }

    public override void Start()
    {
        base.Start();

        // The shadow child is created with the default layer, so it is given the label's layer.
        // base.Start has just copied that layer from the parent.
        m_shadowTransformRef.gameObject.layer = gameObject.layer;

        // Inspector text is applied only when flagged. Otherwise the text stays unset until
        // setText is called.
        if (m_setFromEditor)
        {
            setText( m_text );
        }
    }

    /**
     * Derivating class should mask it if any operation is to be performed
     @param  text  text that should be set as text in label provided exists
     */
    public virtual void setText( string text )
    {
        // Null is ignored. An empty string clears both meshes.
        if (text != null)
        {
            m_text = text;
            m_labelTextMeshRef.text = text;

            if (m_needsTextShadow)
            {
                m_shadowTextMeshRef.text = text;
            }
            else
            {
                // The shadow is emptied rather than hidden, so m_needsTextShadow only takes effect
                // on the next setText.
                m_shadowTextMeshRef.text = string.Empty;
            }
        }
    }

    public virtual void setTextAlignment( TextAlignment alignment )
    {
        m_labelTextMeshRef.alignment = alignment;
        m_shadowTextMeshRef.alignment = alignment;
    }
    /**
     * Label has same anchor point as UIElement. Just shifted by 'offset'
     */
    public void setOffsetFromCenter( Vector3 offset )
    {
        this.transform.localPosition = offset;
    }

    public void setFont( Font fontUsed )
    {
        if (fontUsed != null)
        {
            m_fontToBeUsed = fontUsed;
            m_labelTextMeshRef.font = m_fontToBeUsed;
            m_fontRendererRef.sharedMaterial = m_fontToBeUsed.material;

            m_shadowTextMeshRef.font = m_fontToBeUsed;
            m_shadowsFontRendererRef.sharedMaterial = m_fontToBeUsed.material;
        }
    }

    public void setFontColor( Color useColor )
    {
        m_fontColor = useColor;
        // Only the main text changes colour. The shadow keeps the design colour.
        m_labelTextMeshRef.color = useColor;
    }

    public void setShadowColor( Color shadowColor )
    {
        m_shadowTextMeshRef.color = shadowColor;
    }

    /**
	 * @param  anchorPoint  The anchor point where the pivot of text is kept
	 */
    public void setAnchorPoint( TextAnchor anchorPoint )
    {
        m_anchorPoint = anchorPoint;
        m_labelTextMeshRef.anchor = anchorPoint;
        m_shadowTextMeshRef.anchor = anchorPoint;
    }

    /**
	 * @param  characterSize   Character size of the string in Unity Units compared to the 0.5625 size for Ortho
	 */
    public void setCharacterSize( float charSize )
    {
        m_characterSize = charSize;
        m_labelTextMeshRef.characterSize = charSize;
        m_shadowTextMeshRef.characterSize = charSize;
    }

    void initialiseShadowComponent()
    {
        // by default this component will be kept just behind the parent label. Can be changed to user settings
        GameObject shadowComp = new GameObject( "UILabelShadow" );
        m_shadowTransformRef = shadowComp.transform;
        m_shadowTransformRef.parent = this.transform;
        m_shadowTransformRef.localPosition = Vector3.zero;

        m_shadowTextMeshRef = shadowComp.AddComponent<TextMesh>();
        m_shadowsFontRendererRef = shadowComp.GetComponent<MeshRenderer>();
    }

    void setShadowOffset( Vector2 shadowOffset )
    {
        // Example: an offset of (0.02, -0.02) gives a local position of (0.02, -0.02, 0.1).
        m_shadowTransformRef.localPosition = new Vector3( shadowOffset.x, shadowOffset.y, 0.1f );
    }

    public void setVisiblity( bool show )
    {
        // Only the renderers are toggled and the object stays active. isVisible reads the main
        // renderer alone.
        m_fontRendererRef.enabled = show;
        m_shadowsFontRendererRef.enabled = show;
    }

    public bool isVisible()
    {
        return m_fontRendererRef.enabled;
    }
}
