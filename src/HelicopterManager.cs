/*
 * Runs a bonus helicopter button that appears at random intervals, wanders over the screen and
 * leaves after a while. Each frame it first hides or shows the helicopter depending on
 * PlayManager's popups and the camera mode, then counts toward the next spawn, then ages a live
 * helicopter, then moves it. Enable starts or ends an appearance and resets both timers, while
 * Visible only hides or shows an appearance that is still running, so its lifetime keeps counting
 * while hidden. Movement picks a random target, turns toward it over one second and flies forward
 * until close enough, then picks the next.
 */
using UnityEngine;
using System.Collections;

public class HelicopterManager : MonoBehaviour 
{
	GameObject 				m_objUIRoot;

	GameObject				m_objHelicopter;

	Vector3					m_vecTargetAngle = new Vector3(0 , 0, 0);

	Vector3					m_vecPrvAngle = new Vector3(0 , 0, 0);

	float 					m_fDistance = 1.0f;

	bool					m_bEnable;

	bool					m_bVisible;

	Vector3					m_vecTargetPos;

	Vector3					m_vecPrvPos;

	float					m_TimeStep;

	bool					m_bRatateTime;

	float 					m_fLifeTime;

	float					m_fSpawnTime;

	float					m_fAddSpawnTime;

	float					m_fVisibleUpdateTime;
	// Use this for initialization
	void Start () 
	{
		m_objUIRoot = GameObject.Find("UI Root");

		m_objHelicopter = transform.Find("Helicopter").gameObject;

		UIButton pButton = GetComponentInChildren<UIButton>();

		// Clicks on the helicopter button are sent to the UI Root object.
		pButton.GetComponent<UIButtonMessage>().target = m_objUIRoot;
		
		Enable(false);

		SetMoveObject();
	}
	
	// Update is called once per frame
	void Update () 
	{
		UpdateVisible();

		UpdateSpawn();

		UpdateLifeTime();

		UpdateMove();
	}

	void UpdateVisible()
	{
		bool bHelicopter = m_objUIRoot.GetComponent<PlayManager>().IsActiveHelicopter();
		
		bool bLevelUp = m_objUIRoot.GetComponent<PlayManager>().IsActiveLevelUp();
		
		bool bMerge = m_objUIRoot.GetComponent<PlayManager>().IsActiveMerge();

		bool bStore = m_objUIRoot.GetComponent<PlayManager>().IsActiveStore();

		bool bTurbo = m_objUIRoot.GetComponent<PlayManager>().IsActiveTurbo();

		bool bQuest = m_objUIRoot.GetComponent<PlayManager>().IsQuest();

		bool bRank = m_objUIRoot.GetComponent<PlayManager>().IsRank();

		bool bVisible = false;

		if(DataManager.Instance.m_eCameraMode != Camera_MODE.NORMAL)
			bVisible = true;

		// When PlayManager reports the helicopter as active, the running appearance is ended
		// rather than only hidden.
		if(bHelicopter && m_bEnable)
		{		
			Enable(false);
		}

		if(bHelicopter || bLevelUp || bMerge || bStore || bTurbo || bVisible  || bQuest || bRank)
		{
			if(m_bVisible)
			{
				Visible(false);
			}
		}
		else
		{
			if(IsEnable() && !m_bVisible)
			{
				Visible(true);
			}
		}
	}

	void UpdateSpawn()
	{
		if(m_bEnable)
		{
			return;
		}
		
		// No helicopter appears until the account's highest car level reaches 4.
		if(DataManager.Instance.GetAccount().GetMaxCarLevel() < 4)
		{
			return;
		}

		if(DataManager.Instance.m_eCameraMode != Camera_MODE.NORMAL)
		{
			return;
		}

		bool bHelicopter = m_objUIRoot.GetComponent<PlayManager>().IsActiveHelicopter();
		
		bool bLevelUp = m_objUIRoot.GetComponent<PlayManager>().IsActiveLevelUp();
		
		bool bMerge = m_objUIRoot.GetComponent<PlayManager>().IsActiveMerge();

		bool bStore = m_objUIRoot.GetComponent<PlayManager>().IsActiveStore();

		bool bTurbo = m_objUIRoot.GetComponent<PlayManager>().IsActiveTurbo();

		bool bQuest = m_objUIRoot.GetComponent<PlayManager>().IsQuest();

		bool bRank = m_objUIRoot.GetComponent<PlayManager>().IsRank();

		bool bVisible = false;
		if(DataManager.Instance.m_eCameraMode != Camera_MODE.NORMAL)
			bVisible = true;

		if(bHelicopter || bLevelUp || bMerge || bStore || bTurbo || bVisible || bQuest || bRank)
		{
			return;
		}

		m_fSpawnTime += Time.deltaTime;

		// The wait is 50 seconds plus a random extra of 0 to 30 drawn at the previous spawn, so
		// the first appearance comes after 50 seconds; frames with a popup open or a non-normal
		// camera are not counted.
		if(m_fSpawnTime > 50.0f + m_fAddSpawnTime)
		{
			m_fSpawnTime = 0;

			m_fAddSpawnTime = Random.Range(0,30.0f);

			Enable(true);
		}
	}

	void UpdateLifeTime()
	{
		if(!m_bEnable)
		{
			return;
		}

		m_fLifeTime += Time.deltaTime;

		// After 30 seconds the helicopter is withdrawn and Enable(false) restarts the spawn wait
		// from zero.
		if(m_fLifeTime > 30.0f)
		{
			m_fLifeTime = 0;

			Enable(false);
		}
	}

	void UpdateMove()
	{
		if(!m_bEnable)
		{
			return;
		}

		if(m_bRatateTime)
		{
			m_TimeStep += Time.deltaTime;

			// Blends the Euler angles from the old heading to the new one as m_TimeStep goes from
			// 0 to 1, a one-second turn; Lerp clamps the factor at 1.
			transform.rotation = Quaternion.Euler(Vector3.Lerp(m_vecPrvAngle, m_vecTargetAngle, m_TimeStep));

			if(m_TimeStep >= 1)
			{
				m_TimeStep = 0 ;

				m_bRatateTime = false;
				// After the turn the heading is recomputed from the current position, since the
				// helicopter kept flying forward while turning.
				transform.rotation = Quaternion.Euler(new Vector3(0 , 0, GetAngle(transform.position, m_vecTargetPos)));
			}
		}


		// Moves 0.3 units per second along the local x axis, which the rotation points at the
		// target.
		transform.Translate(Vector3.right * Time.deltaTime * 0.3f);
		// Arrival means being within 0.1 of the target on both x and y; a new target is then
		// chosen.
		if(transform.position.x - 0.1f<= m_vecTargetPos.x)
		{
			if(transform.position.x + 0.1f>= m_vecTargetPos.x)
			{
				if(transform.position.y - 0.1f<= m_vecTargetPos.y)
				{
					if(transform.position.y + 0.1f>= m_vecTargetPos.y)
					{
						SetMoveObject();
					}
				}
			}
		}
	}

	void SetMoveObject()
	{
		// Targets lie in the square from -0.5 to 0.5 on x and y in world space, the same space the
		// arrival check uses.
		float fDirX = Random.Range(-0.5f, 0.5f);
		
		float fDirY = Random.Range(-0.5f, 0.5f);
		
		m_vecPrvPos = m_vecTargetPos;
		
		m_vecTargetPos = new Vector3(fDirX, fDirY, 0);
		
		m_fDistance = Vector3.Distance(m_vecTargetPos, m_vecPrvPos);
		
		m_vecPrvAngle = m_vecTargetAngle;
		
		// The new heading is measured from the previous target, roughly where the helicopter now
		// is.
		m_vecTargetAngle = new Vector3(0 , 0, GetAngle(m_vecPrvPos, m_vecTargetPos));
		
		m_TimeStep = 0;
		
		m_bRatateTime = true;
	}

	IEnumerator MoveObject()
	{
		// Picks a new target every 1.5 seconds rather than on arrival, without advancing
		// m_vecPrvPos.
		while (true)
		{
			float fDirX = Random.Range(-0.5f, 0.5f);

			float fDirY = Random.Range(-0.5f, 0.5f);

			yield return new WaitForSeconds(1.5f);

			m_vecTargetPos = new Vector3(fDirX, fDirY, 0);
			
			m_fDistance = Vector3.Distance(m_vecTargetPos, m_vecPrvPos);

			m_vecPrvAngle = m_vecTargetAngle;
			
			m_vecTargetAngle = new Vector3(0 , 0, GetAngle(m_vecPrvPos, m_vecTargetPos));
			
			m_TimeStep = 0;
			
			m_bRatateTime = true;
		}
	}

	public static float GetAngle(Vector3 vStart, Vector3 vEnd)
	{
		Vector3 v = vEnd - vStart;
		// Angle in degrees of the line from start to end: from (0,0) to (1,1) gives 45, to (-1,0)
		// gives 180.
		return Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
	}


	public void Enable(bool bEnable)
	{
		m_bEnable = bEnable;

		m_bVisible = bEnable;

		GetComponent<UIButton>().isEnabled = bEnable;

		m_objHelicopter.SetActive(bEnable);

		m_fSpawnTime = 0;

		m_fLifeTime = 0;
	
		if(bEnable)
		{
			SetMoveObject();
		}
	}

	public bool IsEnable()
	{
		return m_bEnable;
	}

	public void Visible(bool bVisible)
	{
		// Leaves m_bEnable and the timers untouched, so a hidden appearance resumes where it was.
		GetComponent<UIButton>().isEnabled = bVisible ;
	
		m_objHelicopter.SetActive(bVisible);

		m_bVisible = bVisible;
	}


	public bool IsVisible()
	{
		return m_bVisible;
	}
	
}
