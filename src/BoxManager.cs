/*
 * Animates a box sprite that drops onto a parking zone and then opens to put a car there.
 * SetDropBox starts a drop from height 900 that bounces to rest, while SetVisibleBox shows the box
 * already landed. Each frame, Update runs the drop step and then the open step. Once the tutorial
 * is complete, the open step counts 5.5 seconds and shakes the box near the end. It then writes
 * the car ID to the zone, clears the zone's box flag, plays an effect, resets the box and saves
 * the account.
 */
using UnityEngine;

public class BoxManager : MonoBehaviour {
	
	public UISprite m_sprBox;
	
	private GameObject m_objEffect;
	
	private bool m_bBoxDrop;
	private float m_fDropPosY = 900f;
	private float m_fDropPosX;
	
	private int m_nDropTiltLevel;
	
	private bool m_bBoxOpen;
	private float m_fOpenTime;
	
	private int m_nParkZoneIndex;
	private int m_nCarID;
	
	// Use this for initialization
	void Start () {
		m_sprBox.enabled = false;
		m_bBoxDrop = false;
		m_nParkZoneIndex = 0;
		m_nCarID = 0;
		m_nDropTiltLevel = 0;
	}
	
	// Update is called once per frame
	void Update () {
		UpdateBoxDrop();
		UpdateAutoBoxOpen();
	}
	
	/// <summary>
	/// Tilt levels alternate direction at 1200 units per second: level 0 falls to 0, level 1 rises
	/// to 30, level 2 falls to 0, level 3 rises to 20, and level 4 and above fall to 0 and then
	/// hand over to the open state. From 900 the first fall takes 0.75 seconds.
	/// </summary>
	private void UpdateBoxDrop()
	{
		if (!m_bBoxDrop) {
			return;
		}
		
		if (m_nDropTiltLevel == 0) {
			m_fDropPosY -= Time.deltaTime * 1200f;
		}
		else if (m_nDropTiltLevel == 1) {
			m_fDropPosY += Time.deltaTime * 1200f;
		}
		else if (m_nDropTiltLevel == 2) {
			m_fDropPosY -= Time.deltaTime * 1200f;
		}
		else if (m_nDropTiltLevel == 3) {
			m_fDropPosY += Time.deltaTime * 1200f;
		}
		else if (m_nDropTiltLevel >= 4) {
			m_fDropPosY -= Time.deltaTime * 1200f;
		}
		
		if (m_nDropTiltLevel == 0) {
			if (m_fDropPosY <= 0f) {
				m_fDropPosY = 0f;
				m_nDropTiltLevel ++;
			}
		}
		else if (m_nDropTiltLevel == 1) {
			if (m_fDropPosY >= 30f) {
				m_fDropPosY = 30f;
				m_nDropTiltLevel ++;
			}
		}
		
		if (m_nDropTiltLevel == 2) {
			if (m_fDropPosY <= 0f) {
				m_fDropPosY = 0f;
				m_nDropTiltLevel ++;
			}
		}
		else if (m_nDropTiltLevel == 3) {
			if (m_fDropPosY >= 20f) {
				m_fDropPosY = 20f;
				m_nDropTiltLevel ++;
			}
		}
		else if (m_nDropTiltLevel >= 4) {
			if (m_fDropPosY <= 0f) {
				m_fDropPosY = 0f;
				m_bBoxDrop = false;
				m_bBoxOpen = true;
			}
		}
		
		m_sprBox.transform.localPosition = new Vector3(0f, m_fDropPosY);
	}
	
	private void UpdateAutoBoxOpen()
	{
		if (!m_bBoxOpen) {
			return;
		}
		
		// The open timer does not advance until the tutorial is complete, so the box waits
		// unopened.
		if (DataManager.Instance.GetAccount().CompletTutorial() == false) {
			return;
		}
		
		m_fOpenTime += Time.deltaTime;
		
		// Once the time passes 5.5, no branch of the shake chain below matches, so the X offset
		// stays at the 0 set here.
		if (m_fOpenTime > 5.5f) {
			m_fDropPosX = 0f;
			m_bBoxOpen = false;
			
			DataManager.Instance.GetAccount().GetParkingZone(m_nParkZoneIndex).SetID(m_nCarID);
			DataManager.Instance.GetAccount().GetParkingZone(m_nParkZoneIndex).SetBox(false);
			
			SetEffect();
			DisableDropBox();
			
			DataManager.Instance.GetSaveData().SetAccount(DataManager.Instance.GetAccount());
			DataManager.Instance.GetSaveData().SaveGameData(DataManager.Instance.GetSaveData(), "mg.bin");
		}
		
		// Between 5.0 and 5.5 seconds the box shakes, swapping between +5 and -5 every 0.1
		// seconds.
		if (m_fOpenTime <= 5.0f) {
			m_fDropPosX = 0f;
		}
		else if (m_fOpenTime <= 5.1f) {
			m_fDropPosX = 5f;
		}
		else if (m_fOpenTime <= 5.2f) {
			m_fDropPosX = -5f;
		}
		else if (m_fOpenTime <= 5.3f) {
			m_fDropPosX = 5f;
		}
		else if (m_fOpenTime <= 5.4f) {
			m_fDropPosX = -5f;
		}
		else if (m_fOpenTime <= 5.5f) {
			m_fDropPosX = 5f;
		}
		
		m_sprBox.transform.localPosition = new Vector3(m_fDropPosX, 0f);
	}
	
	public void SetEffect()
	{
		// The implicit Unity object check is true when the effect is null or destroyed, so one
		// effect instance is created and then reused.
		if (m_objEffect == false) {
			m_objEffect = Instantiate(Resources.Load("Effect/BoxOpenPoof")) as GameObject;
		}
		
		m_objEffect.SetActive(true);
		m_objEffect.transform.position = transform.position;
	}
	
	public void SetDropBox(int nZoneIndex, int nCarID, int nType)
	{
		m_nParkZoneIndex = nZoneIndex;
		m_nCarID = nCarID;

		m_fDropPosX = 0f;
		m_fDropPosY = 900f;
		m_fOpenTime = 0f;
		m_nDropTiltLevel = 0;
		
		m_bBoxDrop = true;
		m_bBoxOpen = false;
		
		m_sprBox.enabled = true;
		m_sprBox.spriteName = "box_car01";
		if (nType != 0) {
			m_sprBox.spriteName = "box_car02";
		}
	}
	
	public void SetVisibleBox(int nIndex, int nCarID, int nType)
	{
		// An already enabled box is left alone, so a drop or open in progress is not restarted.
		if (m_sprBox.enabled) {
			return;
		}
		
		m_nParkZoneIndex = nIndex;
		m_nCarID = nCarID;
		
		m_fDropPosX = 0f;
		m_fDropPosY = 0f;
		m_fOpenTime = 0f;
		// Level 4 at height 0 matches the finished drop, so the box appears already landed.
		m_nDropTiltLevel = 4;
		
		m_bBoxDrop = false;
		m_bBoxOpen = true;
		
		m_sprBox.enabled = true;
		m_sprBox.spriteName = "box_car01";
		if (nType != 0) {
			m_sprBox.spriteName = "box_car02";
		}
	}
	
	public void DisableDropBox()
	{
		DataManager.Instance.GetAccount().GetParkingZone(m_nParkZoneIndex).GetBoxID();
		DataManager.Instance.GetAccount().GetParkingZone(m_nParkZoneIndex).GetBoxType();

		m_nParkZoneIndex = 0;
		m_nCarID = 0;
		
		m_fDropPosX = 0f;
		m_fDropPosY = 900f;
		m_fOpenTime = 0f;
		m_nDropTiltLevel = 0;
		
		m_bBoxDrop = false;

		m_sprBox.enabled = false;
		
		m_bBoxOpen = false;
	}
	
	public int GetParkZoneIndex() {
		return m_nParkZoneIndex;
	}
	
	public int GetCarID() {
		return m_nCarID;
	}
}
