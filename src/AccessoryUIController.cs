using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A store screen that shows accessory models: the subclass fills the data list and preference
/// key, and builds the models in setupModels.
/// </summary>
public class AccessoryUIController : UIController {

	public List<object> m_DataList;
	public string m_KeyInPreference;
	public GameObject[] m_AccessoryModelList;
	public GameObject[] m_accessoryPrefabModelList;
	public GameObject m_AccessoryParent;

	// Use this for initialization
	public virtual void Start () {
		setupModels();
		// Only the model the preference picks shows; the others stay hidden.
		m_AccessoryModelList[PlayerPrefs.GetInt(m_KeyInPreference)].SetActive(true);
	}

	public virtual void setupModels() {
	}
}
