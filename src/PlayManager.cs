using UnityEngine;

/// <summary>
/// The play scene's controller on its "UI Root": parking zones and their drags, the cars on the
/// track, the gold label and the popups' state.
/// </summary>
public class PlayManager : MonoBehaviour
{
	public GameObject[] m_objRaceCar = new GameObject[15];
	// Index = the account's parking zone; each holds DropUICar, BoxManager, a button and a "Car" sprite.
	public GameObject[] m_objParkingZone = new GameObject[15];

	public GameObject m_objPopupHelicopter;
	public GameObject m_objPopupLevelUp;
	public GameObject m_objPopupMerge;
	public GameObject m_objPopupStore;
	public GameObject m_objPopupTurbo;
	public GameObject m_objPopupQuest;
	public GameObject m_objPopupRank;

	public MergeManager m_MergeManager;
	public UILabel m_lbGold;

	public bool m_bTurbo;

	private UISprite[] m_sprParkingCar = new UISprite[15];
	// The zone whose car is being dragged, -1 for none.
	private int m_nDragZone = -1;
	private double m_fViewGold;
	private long m_nProfitAddSpeed;

	void Start()
	{
		// The title leaves a race view on, which would keep the helicopter away.
		DataManager.Instance.m_eCameraMode = Camera_MODE.NORMAL;

		ParkingPosition pPosition = new ParkingPosition();
		for (int i = 0; i < 15; i++)
		{
			m_objParkingZone[i].transform.localPosition = new Vector3(pPosition.GetPositionX(15, i + 1), pPosition.GetPositionY(15, i + 1), 0f);
			m_sprParkingCar[i] = m_objParkingZone[i].transform.Find("Car").GetComponent<UISprite>();

			int nID = DataManager.Instance.GetAccount().GetRaceCarID(i);
			if (nID != 0)
				SetRaceCar(i, nID);
		}

		m_fViewGold = DataManager.Instance.GetAccount().GetGold();
	}

	void Update()
	{
		UpdateParkingCar();
		UpdateGold();
	}

	/// <summary>
	/// Each zone shows the car the account has there, so an opened box shows its car.
	/// </summary>
	void UpdateParkingCar()
	{
		for (int i = 0; i < 15; i++)
		{
			int nID = DataManager.Instance.GetAccount().GetParkingZone(i).GetID();
			m_sprParkingCar[i].enabled = nID != 0;
			m_sprParkingCar[i].spriteName = DataManager.Instance.GetCarData().GetPicture(nID);
		}
	}

	/// <summary>
	/// The label counts up to the account's gold at the speed SetProfitAddSpeed gives, per second.
	/// </summary>
	void UpdateGold()
	{
		long nGold = DataManager.Instance.GetAccount().GetGold();
		m_fViewGold = System.Math.Min(nGold, m_fViewGold + m_nProfitAddSpeed * Time.deltaTime);
		m_lbGold.text = DataManager.Instance.GetThousandCommaText((long)m_fViewGold);
	}

	void SetRaceCar(int nIndex, int nID)
	{
		m_objRaceCar[nIndex] = Instantiate(Resources.Load("Car/RaceCar"), new Vector3(-80.5f, 0f, -20f), Quaternion.identity) as GameObject;
		m_objRaceCar[nIndex].GetComponent<CarManager>().m_nID = nID;
	}

	void Save()
	{
		DataManager.Instance.GetSaveData().SetAccount(DataManager.Instance.GetAccount());
		DataManager.Instance.GetSaveData().SaveGameData(DataManager.Instance.GetSaveData(), "mg.bin");
	}

	public GameObject GetRaceCar(int nIndex)
	{
		return m_objRaceCar[nIndex];
	}

	public bool GetTurbo()
	{
		return m_bTurbo;
	}

	public bool IsActiveHelicopter() { return m_objPopupHelicopter.activeSelf; }
	public bool IsActiveLevelUp() { return m_objPopupLevelUp.activeSelf; }
	public bool IsActiveMerge() { return m_objPopupMerge.activeSelf; }
	public bool IsActiveStore() { return m_objPopupStore.activeSelf; }
	public bool IsActiveTurbo() { return m_objPopupTurbo.activeSelf; }
	public bool IsQuest() { return m_objPopupQuest.activeSelf; }
	public bool IsRank() { return m_objPopupRank.activeSelf; }

	public void AddProfit(long nProfit)
	{
		DataManager.Instance.GetAccount().AddGold(nProfit);
		Save();
	}

	public void SetProfitAddSpeed(long nProfit)
	{
		m_nProfitAddSpeed = nProfit;
	}

	/// <summary>
	/// The zone buttons' message: remembers the zone whose car is dragged.
	/// </summary>
	public void OnPressParkingZone(GameObject objZone)
	{
		m_nDragZone = System.Array.IndexOf(m_objParkingZone, objZone);
	}

	/// <summary>
	/// The zone whose car is dragged, or -1 when no car is; the drag ends here.
	/// </summary>
	int TakeDragZone()
	{
		int nZone = m_nDragZone;
		m_nDragZone = -1;
		if (nZone < 0 || DataManager.Instance.GetAccount().GetParkingZone(nZone).GetID() == 0)
			return -1;
		return nZone;
	}

	/// <summary>
	/// Two equal cars merge into the next car of car_data; otherwise the two zones swap.
	/// </summary>
	public void OnMouseOverDragCar(GameObject objZone)
	{
		int nSource = TakeDragZone();
		int nTarget = System.Array.IndexOf(m_objParkingZone, objZone);
		if (nSource < 0 || nTarget < 0 || nTarget == nSource)
			return;

		AccountParkingZone pSource = DataManager.Instance.GetAccount().GetParkingZone(nSource);
		AccountParkingZone pTarget = DataManager.Instance.GetAccount().GetParkingZone(nTarget);
		int nID = pSource.GetID();
		int nLevel = DataManager.Instance.GetCarData().GetLevel(nID);
		if (pTarget.GetID() == nID && nLevel < 34)
		{
			// Levels run from 1 in table order, so the next car stands at position nLevel.
			int nMergeID = DataManager.Instance.GetCarData().GetID(nLevel);
			pTarget.SetID(nMergeID);
			pSource.SetID(0);
			DataManager.Instance.GetAccount().SetMaxCarLevel(nLevel + 1);

			m_MergeManager.m_sprCompleteCar.spriteName = DataManager.Instance.GetCarData().GetPicture(nMergeID);
			m_MergeManager.m_sprCompleteCar.enabled = true;
			m_MergeManager.SetMerge(nMergeID, true);
			m_MergeManager.SetEffect(true);
			SoundManager.Instance.PlayMergeSound();
			m_objPopupMerge.SetActive(true);
		}
		else
		{
			pSource.SetID(pTarget.GetID());
			pTarget.SetID(nID);
			SoundManager.Instance.PlayMoveCarSound();
		}
		Save();
	}

	/// <summary>
	/// The dragged car leaves its zone for the first free track slot.
	/// </summary>
	public void OnMouseOverStartCar()
	{
		int nSource = TakeDragZone();
		int nSlot = System.Array.FindIndex(m_objRaceCar, objCar => objCar == null);
		if (nSource < 0 || nSlot < 0)
			return;

		AccountParkingZone pSource = DataManager.Instance.GetAccount().GetParkingZone(nSource);
		SetRaceCar(nSlot, pSource.GetID());
		DataManager.Instance.GetAccount().SetRaceCarID(nSlot, pSource.GetID());
		pSource.SetID(0);
		DataManager.Instance.GetAccount().m_bCompletTutorial = true;
		SoundManager.Instance.PlayStartEngineSound();
		Save();
	}

	public void OnMouseOverDeleteCar()
	{
		int nSource = TakeDragZone();
		if (nSource < 0)
			return;

		DataManager.Instance.GetAccount().GetParkingZone(nSource).SetID(0);
		SoundManager.Instance.PlayTrashCanSound();
		Save();
	}
}
