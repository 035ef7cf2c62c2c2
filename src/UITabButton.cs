/*
 * Touch-driven tab button that tints its mesh's vertex colors while touched, swaps materials for
 * selection and owns a child UILabel. Awake caches the mesh, the renderer and the component on a
 * scene object named UICentralisedProcessor, then builds the label. While enabled, touches arrive
 * through the static TouchInputManager event. A released touch plays a sound and hands the parent
 * controller and this object to the centralised processor.
 */
using UnityEngine;


[RequireComponent (typeof (MeshRenderer))]
public class UITabButton : UITouchableElement 
{
	   
		//parent controller
		public UIController m_parentUIController;
		//Labeled button config vars
		public string m_labelText = "uilabeledbutton";
		public float m_defaultLabelsCharacterSize = 4;
		public Material m_selectedStateMaterial;
		public Material m_unSelectedStateMaterial;
		public Font m_fontToUse;
		public Color m_fontColor;
		public Vector3 m_textOffsetFromCenter;

		//private vars
		private UILabel m_labelRef;
		private UICentralisedProcessor m_centralisedProcessor;
		/// <summary>
		/// Mesh.colors needs one entry per vertex, so these four-entry arrays assume a four-vertex
		/// mesh such as a quad.
		/// </summary>
		private Color[] m_normalStateColor =new Color[] {Color.white,Color.white,Color.white,Color.white,};
		private Color[] m_highlightedStateColor = new Color[] {Color.gray,Color.gray,Color.gray,Color.gray}; 
		private Mesh m_buttonMeshRef;
		private MeshRenderer m_buttonMeshRenderer;
		/// <summary>
		/// Starts true, so a non-forced SetSelected(true) on a fresh button leaves its material
		/// unchanged; pass applyForcibly to set it regardless.
		/// </summary>
		private bool m_isSelected = true;



		/*accessors*/

		public UILabel labelRef {
				get {
						return m_labelRef;
				}
				set {
						m_labelRef = value;
				}
		}

		public UICentralisedProcessor centralisedProcessor {
				get {
						return m_centralisedProcessor;
				}
				set {
						m_centralisedProcessor = value;
				}
		}

		public MeshRenderer buttonMeshRenderer {
				get {
						return m_buttonMeshRenderer;
				}
				set {
						m_buttonMeshRenderer = value;
				}
		}


		public virtual void Awake ()
		{  
			
				
		
				m_buttonMeshRef = GetComponent<MeshFilter>().mesh; 
				m_buttonMeshRenderer = GetComponent<MeshRenderer> ();
				centralisedProcessor = GameObject.Find ("UICentralisedProcessor").GetComponent<UICentralisedProcessor> ();
		
				// onNormalState needs m_buttonMeshRef, and initLabel positions the label from
				// m_buttonMeshRenderer, so both must be cached first.
				onNormalState ();
				initLabel ();

		}
	
		//init and attach a label object to itself
		public void initLabel ()
		{
				// Returns early if a label exists, so repeated calls add no more children;
				// m_labelRef is assigned before setText, which writes through it.
				if (m_labelRef != null) return;
				//Create a new game object to hold UILabel as a child
				GameObject labelObject = new GameObject ("Label");
				labelObject.transform.parent = transform;
				m_labelRef = labelObject.AddComponent<UILabel> ();
				//set some configs
				setText (m_labelText);
				m_labelRef.setFont (m_fontToUse);
				m_labelRef.setFontColor (m_fontColor);
				m_labelRef.setCharacterSize (m_defaultLabelsCharacterSize);				

				//set offset
				setPositionOfLabel (m_textOffsetFromCenter);
		}
		
		/**
	 * Process touch events ,
	 * process only on single touch
	 */ 
		public virtual void onTouchDetection (GameObject touchedObject, TouchPrint[] touchDecription)
		{		
				// Every subscribed button hears every detection, so each one ignores detections
				// for other objects.
				if (touchedObject == gameObject) { 
						TouchPrint oneTouch = touchDecription [0];//multi touch case ignored for button
						// Canceled resets the tint, Ended counts as a press, and any other phase,
						// such as Began or Moved, highlights.
						if ((oneTouch.phase) == TouchPhase.Canceled) {						
								onNormalState ();
						} else if (oneTouch.phase == TouchPhase.Ended) {						
								onPressed (oneTouch);
						} else {						
								onHighlightedState (oneTouch);//on Selecting state
						}
				}
		}

		public virtual void OnEnable ()
		{
				TouchInputManager.OnTouchDetection += onTouchDetection;
		}

		public virtual void OnDisable ()
		{
				// Unsubscribing here stops a disabled button from reacting and keeps the static
				// event from holding it.
				TouchInputManager.OnTouchDetection -= onTouchDetection;

		}
	
		public virtual void onNormalState ()
		{
				m_buttonMeshRef.colors = m_normalStateColor;
		}

		public virtual void onHighlightedState (TouchPrint touch)
		{
				m_buttonMeshRef.colors = m_highlightedStateColor;
		}

		public virtual void SetSelected (bool isSelected, bool applyForcibly = false)
		{
			
				if (applyForcibly) {
						m_isSelected = isSelected;
						if (isSelected)
							renderer.material = m_selectedStateMaterial;
						else
							renderer.material = m_unSelectedStateMaterial;
				} else {
						// Non-forced calls change the material only when the selection state
						// actually changes.
						if (m_isSelected != isSelected) {
								if (isSelected)
										renderer.material = m_selectedStateMaterial;
								else
										renderer.material = m_unSelectedStateMaterial;
								m_isSelected = isSelected;
						}
				}
		}

		public virtual void onPressed (TouchPrint touch)
		{
				onNormalState ();

				//play audio 
				if(AudioManager.SharedInstance)
					AudioManager.SharedInstance.PlayAudio("Button", null);

				// Without the processor the press still resets the tint and plays audio, but it
				// triggers no action.
				if (m_centralisedProcessor != null)
						m_centralisedProcessor.actionForButton(m_parentUIController, gameObject);
		}


		public virtual void setText (string text)
		{				
				m_labelText = text;
				m_labelRef.setText (text);
		}

		public void setPositionOfLabel (Vector3 offset)
		{  
		
				//get the centre offset		
				Vector3 centreOffset =  buttonMeshRenderer.bounds.center - transform.position ;	
				 
			
				m_labelRef.setOffsetFromCenter (centreOffset + offset);
		}
    
  
		public void ChangeFontColor (Color fontColor)
		{
				m_fontColor = fontColor;		
				m_labelRef.setFontColor (m_fontColor);
		}

		public void ChangeButtonState(bool state)
		{
			Color enabled = Color.white;
			Color disabled = new Color(0.1f,0.1f,0.1f,0.3f);
			if(state)
			{
				ChangeFontColor(enabled);
				// The disabled state dims the mesh through the shader's _MainColor property and
				// greys the label, both at 0.3 alpha.
				buttonMeshRenderer.material.SetColor("_MainColor",enabled);
			}
			else
			{
				ChangeFontColor(new Color(0.5f,0.5f,0.5f,0.3f));
				buttonMeshRenderer.material.SetColor("_MainColor",disabled);
			}

		}
}
