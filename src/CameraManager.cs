using UnityEngine;

/// <summary>
/// Aims a camera at its target car each frame; only camera number 0 turns slowly when it has no
/// target.
/// </summary>
public class CameraManager : MonoBehaviour {

	GameObject m_objUIRoot;
	public int m_nCameraNumber;		// J ԍ
	public GameObject m_objTargetCar;		// J Ώ۔
	
	void Start () {
		m_objUIRoot = GameObject.Find("UI Root");		// UI擾
	}
	
	// Update is called once per frame
	void Update () {
		UpdateAction();
	}

	void UpdateAction()
	{
		// ΏۃLOɊĎ3ԍ̂ݏs
		if(m_objTargetCar)
		{
			transform.LookAt(m_objTargetCar.transform);
		}
		else
		{
			// ΏۃLĂȂꍇ̂݉B
			if(m_nCameraNumber == 0)
			{
				// Turns at 5 degrees per second around the vertical axis.
				transform.Rotate(new Vector3(0.0f, Time.deltaTime * 5.0f, 0.0f));
			}
		}
	}

	public void SetTarget(GameObject objTarget)
	{
		m_objTargetCar = objTarget;
	}
}
