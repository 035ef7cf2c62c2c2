/*
 * Builds the costume previews for the store screen. Start loads the costume data list and
 * preference key, then runs the base setup. setupModels makes one hidden copy of the first prefab
 * per costume material, puts that material on its skinned mesh and moves every child onto the
 * StoreItems layer. Escape pops the controller.
 */
using UnityEngine;

public class CostumeUIController : AccessoryUIController {

	public Material[] m_costumeMaterialsList;

	// Use this for initialization
	public override void Start () {	
		m_DataList = ControlSystem.SharedInstance().getCostumesAvailableInStore();
		m_KeyInPreference = "costumeUsed";
		base.Start();
	}
	
	// Update is called once per frame
	public override void Update () {
		base.Update ();

		if(Input.GetKeyDown(KeyCode.Escape)) {
			popController();
		}
	}

	public override void setupModels() {
		// A mismatch only logs an error; the loop still runs over the material count.
		if(m_costumeMaterialsList.Length != m_DataList.Count) {
			Debug.LogError("AccessoryUIController: model not equal to data list");
		}

		int specialLayerCharacters = LayerMask.NameToLayer("StoreItems");

		m_AccessoryModelList = new GameObject[m_costumeMaterialsList.Length];
		//instanciate the model for the first time 
		for (int i = 0; i < m_costumeMaterialsList.Length; i++) {
			GameObject obj = Instantiate(m_accessoryPrefabModelList[0], Vector3.zero, Quaternion.identity) as GameObject;
			obj.transform.parent = m_AccessoryParent.transform;
			// The index name is what the path below starts with to find this copy's mesh.
			obj.name = i.ToString();
			obj.transform.localPosition = Vector3.zero;
			obj.transform.eulerAngles = new Vector3(0f, 90f, 0f);


			string path = obj.name + "/mesh/Aamir3";
			GameObject skinnedMesh = GameObject.Find(path);
			SkinnedMeshRenderer skinnedMeshRenderer = skinnedMesh.GetComponent<SkinnedMeshRenderer>();
			skinnedMeshRenderer.sharedMaterial = m_costumeMaterialsList[i];

			foreach (Transform child in obj.GetComponentsInChildren<Transform>()) {
				child.gameObject.layer = specialLayerCharacters;
			}
			obj.SetActive(false);
			m_AccessoryModelList[i] = obj;
		}

	}
}
