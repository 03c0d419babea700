/*
 * Forwards a drop onto this widget to the PlayManager on "UI Root", choosing the action by this
 * object's own name: start zone, trash can, or any other car slot.
 */
using UnityEngine;

public class DropUICar : MonoBehaviour 
{
	private GameObject			m_objUIRoot;

	// Use this for initialization
	void Start () 
	{
		m_objUIRoot = GameObject.Find("UI Root");
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	void OnDrop(GameObject droppedObj) 
	{
		if(name == "btn_StartZone")
		{
			m_objUIRoot.GetComponent<PlayManager>().OnMouseOverStartCar();
		}
		else if(name == "btn_TrashCan")
		{
			m_objUIRoot.GetComponent<PlayManager>().OnMouseOverDeleteCar();
		}
		else
		{
			m_objUIRoot.GetComponent<PlayManager>().OnMouseOverDragCar(gameObject);
		}
	}
}
