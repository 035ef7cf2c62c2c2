/*
 * Holds an object at its original local position until it touches a collider tagged Magnet. After
 * that it moves toward the shared static m_targetTransform at m_speed units per second, and
 * re-enabling the object resets it.
 */
using UnityEngine;

public class Movebytransfrom : MonoBehaviour
{
	public static Transform m_targetTransform = null;
	public float m_speed = 0.0f;
	
	private Transform m_transform;
	private bool m_applyMagnetEffect=false;
	
	private Vector3 m_originalLocalPosition;
	// Use this for initialization
	void Awake ()
	{
		m_applyMagnetEffect=false;
		m_originalLocalPosition = gameObject.transform.localPosition;
		m_transform=transform;
	}
	void OnEnable(){
		m_applyMagnetEffect = false;
		gameObject.transform.localPosition = m_originalLocalPosition;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(m_applyMagnetEffect){
			Vector3 Direction= m_targetTransform.position - m_transform.position;
			Direction.Normalize();
			// Normalizing first makes the speed independent of the distance to the target.
			m_transform.position += Direction*Time.deltaTime*m_speed;
			
		}
	}
	
	
	void OnTriggerEnter(Collider other){
		if(other.gameObject.tag == "Magnet"){
			m_applyMagnetEffect=true;
		}
	}
}
