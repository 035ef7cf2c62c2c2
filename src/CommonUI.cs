/*
 * Adds a button type that raises an event after its base press handling, and a shared screen
 * chrome component. On Awake, UICommon caches the UIButton components under the sub-controller
 * parent and hands every UIElement below itself, with its own object name and the 2D camera, to
 * UIDesign for placement. Start then hides the activity spinner. setParentControllerForButtons
 * works on that cached list, so it has effect only after Awake and only when the sub-controller
 * parent was assigned.
 */
using UnityEngine;

public class UIButtonWithCallback : UIButton
{
	public delegate void CallbackForUIButton();
	public event CallbackForUIButton callBackOnButtonPressed;
	
	public override void onPressed( TouchPrint touch )
	{
		base.onPressed( touch );
		// An event with no subscribers is null, so invoking it unchecked would throw.
		if (callBackOnButtonPressed != null)
		{
			callBackOnButtonPressed();
		}
	}
}

public class UICommon : UnityEngine.MonoBehaviour
{
	public GameObject m_commonBgGO;
    public GameObject m_commonSubControllerButtonsParentGO;
	public GameObject m_activitySpinnerGO;
	
	private UIButton[] m_buttonsComponentList;
	public UILabel m_headerLabel;
	
	#region MonoMethods
	private void Awake()
	{
		cacheButtons();
		placeUIElementsOnScreen();
	}
	
	private void Start()
	{
		dontShowActivitySpinner();
	}
	#endregion
	
	public void useCommonBackground( bool canuse )
	{
		if (m_commonBgGO != null)
        {
            m_commonBgGO.SetActive( canuse );
        }
	}
	
	public void useSubControllerButtons( bool canuse )
	{
		if (m_commonSubControllerButtonsParentGO != null)
        {
            m_commonSubControllerButtonsParentGO.SetActive( canuse );
        }
	}
	
	public void showHeader( bool canshow )
	{
		m_headerLabel.gameObject.SetActive( canshow );
	}
	
	public void setParentControllerForButtons( UIController parent )
	{
		// Stays null before Awake or when no sub-controller parent was assigned.
		if (m_buttonsComponentList == null)
		{
			return;
		}
		
		foreach (UIButton but in m_buttonsComponentList)
		{
			but.m_parentUIController = parent;
		}
	}
	
	private void cacheButtons()
	{
		if (m_commonSubControllerButtonsParentGO == null)
		{
			return;
		}
		
		// By default this finds only active children, so buttons under inactive objects never get
		// a parent controller.
		m_buttonsComponentList = m_commonSubControllerButtonsParentGO.GetComponentsInChildren<UIButton>();
	}
	
	private void placeUIElementsOnScreen()
	{
		UIElement[] allElements = this.gameObject.GetComponentsInChildren<UIElement>();
		UIDesign.SharedInstance().setUIElementsProperties( this.gameObject.name, allElements, UIUtility.Get2dCamera() );
	}
	
	public void showActivitySpinner()
	{
		m_activitySpinnerGO.SetActive( true );
	}
	
	public void dontShowActivitySpinner()
	{
		m_activitySpinnerGO.SetActive( false );
	}
}
