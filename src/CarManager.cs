/*
 * Drives one car around a fixed four-corner lap on a clock and pays out profit when it hits the
 * goal. Each frame, Update polls turbo, then moves the car, then rolls sounds. The lap clock
 * advances at the same multiplier as the forward speed. Its bands choose between straights, which
 * pin position and heading, and 90-degree turns. The end of a lap moves the car back to the start
 * and clears the flags that UpdateSound consumes.
 */
using UnityEngine;

public class CarManager : MonoBehaviour
{
	public int m_nLevel = 1;
	public int m_nID;
	public float m_fSpeed = 1.0f;
	/// <summary>
	/// Base rate multiplier, 1.5 normally and 2.0 with turbo; it scales both the forward speed and
	/// the lap clock.
	/// </summary>
	float m_fDefaultSpeed = 1.5f;
	float m_fMoveTime;
	int m_nIndex;

	float m_bTurboTimeCheck = 0.0f;

	GameObject m_objEffect;
	GameObject m_objEffectProfit;

	GameObject m_objTurboEffect;

	bool m_bTurboEffect;
	bool m_bGoal;
	GameObject m_objUIRoot;

	GameObject m_objAudioGoal;
	AudioSource m_AudioGoal;
	
	bool[] m_bCorner = new bool[4];		// Ou
	bool[] m_bRun = new bool[2];		// 𓮂

	void Start ()
	{
		m_objUIRoot = GameObject.Find("UI Root");

		if(m_objUIRoot.GetComponent<PlayManager>()){
			// eNATCben
			m_objTurboEffect = transform.Find("TurboFlame").gameObject;
			m_objTurboEffect.SetActive(false);
		}

		m_nLevel = DataManager.Instance.GetCarData().GetLevel(m_nID);
		
		m_fSpeed = DataManager.Instance.GetCarData().GetSpeed(m_nID);

		// Matches this car's ID against 34 account slots, and the last match wins. With no match,
		// m_nIndex stays 0, which OnTriggerEnter then uses for the profit lookup.
		for(int i = 0; i < 34; i++){
			if(m_nID == DataManager.Instance.GetAccount().GetCar(i).GetID()){
				m_nIndex = i;
			}
		}
		// GtFNg̏
		LoadEffect();

		// TEhǂݍ
		LoadSound();
	}

	void LoadSound()
	{
		// SE
		m_AudioGoal = this.GetComponent<AudioSource> ();
		if(m_AudioGoal){
			m_AudioGoal.clip = SoundManager.m_acSndGoal;
		}
	}
	void LoadEffect()
	{
		// fʎr
		m_objEffect = Instantiate(Resources.Load("Effect/CoinDrop")) as GameObject;
		m_objEffect.SetActive(false);
		
		m_objEffectProfit = Instantiate(Resources.Load("UI/objGoalProfit")) as GameObject;
		m_objEffectProfit.GetComponent<GoalProfitManager>().SetCar(this.gameObject);
		m_objEffectProfit.GetComponent<GoalProfitManager>().SetCoin(m_objEffect);
	}

	public void SetSpeed(float fSpeed)
	{
		m_fSpeed = fSpeed;
	}

	public void SetTurbo(bool bOn)
	{
		// Resets to 1.5 first so that passing false restores the normal rate. While a PlayManager
		// exists, UpdateTurboCheck overwrites this value every half second.
		m_fDefaultSpeed = 1.5f;
		if(bOn)
		{
			m_fDefaultSpeed = 2.0f;
		}
	}

	// Update is called once per frame
	void Update()
	{
		UpdateTurboCheck();

		UpdateMove();

		UpdateSound();
	}

	public void SetTurboEffect(bool bEnable)
	{
		if(m_objTurboEffect){
			m_objTurboEffect.SetActive(bEnable);
			m_bTurboEffect = bEnable;
		}

	}

	public bool IsTurboEffect()
	{
		return m_bTurboEffect;
	}

	void UpdateSound()
	{
		// Each false flag gets one roll and is then set true, so it rolls again only after
		// UpdateMove clears it. A corner flag has a 7% chance of one of three skid sounds, and a
		// run flag has a 10% chance of one of two run sounds.
		for(int i = 0; i < 4; i++)
		{
			if(!m_bCorner[i])
			{
				int nRandCorner = Random.Range(0, 100);
				if(nRandCorner < 7)
				{
					int nRand = Random.Range(0, 3);
					SoundManager.Instance.PlaySkidSound(nRand);
				}
					
				m_bCorner[i] = true;
			}
		}
		for(int i = 0; i < 2; i++)
		{
			if(!m_bRun[i])
			{
				int nRanRun = Random.Range(0, 100);
				if(nRanRun < 10)
				{
					int nRand = Random.Range(0, 2);
					SoundManager.Instance.PlayRunSound(nRand);
				}
				m_bRun[i] = true;
			}
		}
	}

	void UpdateMove()
	{
		// Jukgo
		transform.Translate (Vector3.forward*Time.deltaTime*20.0f*m_fDefaultSpeed * m_fSpeed);

		// Because the clock uses the same multiplier as the translation, the bands mark the same
		// stretch of track at any speed. With multiplier 1.5 and speed 1, a 34.4-unit lap takes
		// about 22.9 seconds.
		m_fMoveTime += Time.deltaTime* m_fDefaultSpeed * m_fSpeed;

		if(m_fMoveTime >= 34.4f)
		{
			m_fMoveTime = 0.0f;
			transform.position = new Vector3(-80.5f, transform.position.y, -20.0f);
			transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
			// i
			m_bGoal = false;
		}else if(m_fMoveTime > 32.4f)
		{
			transform.position = new Vector3(-80.5f, transform.position.y, transform.position.z);
			transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
			if(!m_bRun[1])
			{
				m_bRun[1] = true;
			}
		}else if(m_fMoveTime > 29.4f)
		{
			transform.Rotate (0.0f, Time.deltaTime * m_fDefaultSpeed * m_fSpeed * 30f, 0.0f);
			if(!m_bCorner[3])
			{
				m_bCorner[3] = true;
			}
		}
		else if(m_fMoveTime > 25.1f)
		{
			transform.position = new Vector3(transform.position.x, transform.position.y, -98f);
			transform.rotation = Quaternion.Euler(0.0f, 270.0f, 0.0f);
		}else if(m_fMoveTime > 22.1f)
		{
			transform.Rotate (0.0f, Time.deltaTime * m_fDefaultSpeed * m_fSpeed * 30.0f, 0.0f);
			if(!m_bCorner[2])
			{
				m_bCorner[2] = true;
			}
		}else if(m_fMoveTime > 15.2f)
		{
			transform.position = new Vector3(81.0f, transform.position.y, transform.position.z);
			transform.rotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
			if(!m_bRun[0])
			{
				m_bRun[0] = true;
			}
		}
		else if(m_fMoveTime > 12.2f)
		{
			transform.Rotate (0.0f, Time.deltaTime * m_fDefaultSpeed * m_fSpeed * 30.0f, 0.0f);
			
			if(!m_bCorner[1])
			{
				m_bCorner[1] = true;
			}
		}
		else if(m_fMoveTime > 7.9f)
		{
			transform.position = new Vector3(transform.position.x, transform.position.y, 116.0f);
			transform.rotation = Quaternion.Euler(0.0f, 90.0f, 0.0f);
		}
		else if(m_fMoveTime > 4.9f)
		{
			// Turns at 30 degrees per clock unit, so a 3-unit turn band such as 4.9 to 7.9 adds 90
			// degrees before the next straight pins the exact heading.
			transform.Rotate (0.0f, Time.deltaTime * m_fDefaultSpeed *  m_fSpeed * 30.0f, 0.0f);
			if(!m_bCorner[0])
			{
				m_bCorner[0] = true;
			}
		}

		if(!m_bGoal)
		{
			// m_bGoal is false on the first frame and after each lap reset, so this clears the
			// corner and run flags once per lap.
			if(m_fMoveTime >= 0.0f)
			{
				m_bGoal = true;
				for(int i = 0; i < 4; i++)
				{
					m_bCorner[i] = false;
				}
				
				for(int i = 0; i < 2; i++)
				{
					m_bRun[i] = false;
				}
			}
		}
	}

	void UpdateTurboCheck()
	{
		m_bTurboTimeCheck += Time.deltaTime;
		if(m_bTurboTimeCheck > 0.5f){
			m_bTurboTimeCheck = 0.0f;
		}else{
			return;
		}

		if(m_objUIRoot.GetComponent<PlayManager>()){
			bool bTurbo = m_objUIRoot.GetComponent<PlayManager>().GetTurbo ();
			if(!bTurbo){
				m_fDefaultSpeed = 1.5f;
			}else if(bTurbo){
				m_fDefaultSpeed = 2.0f;
			}
		}
	}
			
	void OnTriggerEnter(Collider col)
	{
		// Only a collider named Cube_Goal counts, and only in the play scene. It shows the coin
		// effect, passes this car's account profit to the profit display and to PlayManager, and
		// plays the goal clip.
		if (col.name == "Cube_Goal") {
			if(m_objUIRoot.GetComponent<PlayManager>()){
				m_objEffect.SetActive(true);
				long nProfit = DataManager.Instance.GetAccount().GetCar(m_nIndex).GetProfit();
				m_objEffectProfit.GetComponent<GoalProfitManager>().SetProfit(nProfit);
				m_AudioGoal.Play();
				m_objUIRoot.GetComponent<PlayManager> ().AddProfit(nProfit);
				m_objUIRoot.GetComponent<PlayManager> ().SetProfitAddSpeed (nProfit);
			}
		}
	}
}
