/*
 * Rotates a spectator view among the race cars. InitRaceCar gathers the cars from whichever of
 * PlayManager or Title sits on the UI Root object and picks a first view. After that, Update picks
 * a new random car every five seconds. DataManager's camera mode chooses between a weighted pick
 * among cameras 0 to 6, each aimed through CameraManager.SetTarget, and camera 7, which is
 * parented to the chosen car.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
	GameObject m_objUIRoot;
	int m_nMaxCarIndex;
	float m_ViewTime;
	/// <summary>
	/// Slots 0 to 6 are the free-mode cameras and slot 7 is the back-view camera; every loop here
	/// indexes all eight, so each slot needs an assigned object.
	/// </summary>
	public GameObject[] m_Camera = new GameObject[8];
	bool[] m_bCamera = new bool[8];
	GameObject[] m_objRaceCar = new GameObject[15];

	
	void Start ()
	{
		m_objUIRoot = GameObject.Find("UI Root");

		
		for(int i = 0; i < 8; i++)
		{
			m_Camera[i].SetActive(false);	// false
			m_bCamera[i] = false;			// false
		}
	}

	public void InitRaceCar()
	{
		if(!m_objUIRoot){
			m_objUIRoot = GameObject.Find("UI Root");
		}

		// vTR^l`FbNA,im
		m_nMaxCarIndex = 0;
		// Packs the found cars to the front: a null result leaves the write index where it is, so
		// the next car overwrites that slot. For example, cars at 0 and 2 with none at 1 land in
		// slots 0 and 1, and m_nMaxCarIndex becomes 2.
		for(int i = 0; i < 15; i++)
		{
			if (m_objUIRoot.GetComponent<PlayManager>()){
				m_objRaceCar[m_nMaxCarIndex] = m_objUIRoot.GetComponent<PlayManager>().GetRaceCar(i);
			}else if(m_objUIRoot.GetComponent<Title>()){
				m_objRaceCar[m_nMaxCarIndex] = m_objUIRoot.GetComponent<Title>().GetRaceCar(i);
			}
			if(m_objRaceCar[m_nMaxCarIndex])
			{
				m_nMaxCarIndex++;
			}
		}

		for(int i = 0; i < 8; i++)
		{
			m_Camera[i].SetActive(false);	// false
			m_bCamera[i] = false;			// false
		}
		SetTarget();
	}

	public int GetRaceCarMaxIndex()
	{
		return m_nMaxCarIndex;
	}
	
	void Update ()
	{
		UpdateTargetCamera();
	}

	void UpdateTargetCamera()
	{
		if(m_nMaxCarIndex <= 0)
		{
			return;
		}

		m_ViewTime += Time.deltaTime;
		if(m_ViewTime > 5.0f)
		{
			SetTarget();	// temporal change
		}

	}

	void SetTarget()
	{
		m_ViewTime = 0.0f;
		int carNumber = Random.Range(0, m_nMaxCarIndex);

		// `FbN
		if(DataManager.Instance.m_eCameraMode == Camera_MODE.e_FREE)
		{
			int cameraNumber = 0;
			// Weighted pick over 0 to 99: camera 0 gets 30%, cameras 1 to 4 get 10% each, and
			// cameras 5 and 6 get 15% each. A roll of 72 falls in the 70 to 84 band and picks
			// camera 5.
			int rand = Random.Range(0, 100);
			if(rand < 30){
				cameraNumber = 0;
			}else if(rand < 40){
				cameraNumber = 1;
			}else if(rand < 50){
				cameraNumber = 2;
			}else if(rand < 60){
				cameraNumber = 3;
			}else if(rand < 70){
				cameraNumber = 4;
			}else if(rand < 85){
				cameraNumber = 5;
			}else{
				cameraNumber = 6;
			}

			if(m_nMaxCarIndex <= 0)
			{
				cameraNumber = 0;
			}

			// OtMoA
			for(int i = 0; i < 8; i++)
			{
				m_Camera[i].SetActive(false);	// false
				m_bCamera[i] = false;			// false
			}
			
			m_Camera[cameraNumber].SetActive(true);
			 
			m_bCamera[cameraNumber] = true;
			
			// Ώ̂̐ݒ
			m_Camera[cameraNumber].GetComponent<CameraManager>().SetTarget(m_objRaceCar[carNumber]);
		}else if(DataManager.Instance.m_eCameraMode == Camera_MODE.e_BACK){

			// OtMoA
			for(int i = 0; i < 7; i++)
			{
				m_Camera[i].SetActive(false);	// false
				m_bCamera[i] = false;			// false
			}
			m_Camera[7].SetActive(true);
			m_bCamera[7] = true;
			m_Camera[7].GetComponent<CameraManager>().SetTarget(m_objRaceCar[carNumber]);
			// With no car to ride, the back camera stays on this object.
			if(m_nMaxCarIndex <= 0)
			{
				InitBackViewCamera();
				return;
			}
			
			m_Camera[7].transform.parent = null;
			
			//Ԃ̎qɂ
			m_Camera[7].transform.parent = m_objRaceCar[carNumber].transform;
			
			
			//΂ɁΉ
			m_Camera[7].transform.localPosition = new Vector3(0.0f,15.0f, -50.0f);

		}
	}

	public void InitBackViewCamera()
	{
		//ĂĂꍇEABv
		m_Camera[7].transform.parent = null;
		
		//̎q
		m_Camera[7].transform.parent = this.transform;
	}
}
