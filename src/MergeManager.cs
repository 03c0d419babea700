/*
 * Plays the merge animation: two copies of the merged car's sprite slide apart and back together
 * over the faded result car, then the account gains that car's experience. SetMerge starts a run
 * and Update moves the halves; separately, the merge effect hides itself half a second after
 * SetEffect(true).
 */
using UnityEngine;

public class MergeManager : MonoBehaviour 
{
	public UISprite 			m_sprCompleteCar;

	bool						m_bMerge;

	bool 						m_bMergePos;

	float						m_fMergeDelay;

	float						m_fMergeEventPos;

	public UISprite[]			m_sprMergeCar = new UISprite[2];

	float 						m_fMergeDefaultPos = 90;

	public GameObject			m_objMergeEffect;

	bool 						m_bEnableEffect;

	float 						m_fEffectTime;

	int 						m_nMergeID;

	// Use this for initialization
	void Start () 
	{
		m_sprMergeCar[0].enabled = false;
		
		m_sprMergeCar[1].enabled = false;
		
		m_sprCompleteCar.enabled = false;

		m_bEnableEffect = false;

		m_objMergeEffect.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () 
	{
		UpdateMerge();

		UpdateEffect();
	}

	void UpdateEffect()
	{
		if(m_bEnableEffect)
		{
			m_fEffectTime += Time.deltaTime;

			if(m_fEffectTime > 0.5f)
			{
				SetEffect(false);
			}
		}
	}


	void UpdateMerge()
	{
		if(!m_bMerge)
		{
			return;
		}

		if(!m_bMergePos)
		{
			// Both halves move at 700 units per second: reaching 90 takes about 0.13 seconds, and
			// the delay counter passes 140 after about 0.2 seconds, holding them at 90 briefly
			// before the return.
			m_fMergeEventPos += Time.deltaTime * 700;

			m_fMergeDelay += Time.deltaTime * 700;

			if(m_fMergeDelay > m_fMergeDefaultPos + 50)
			{
				m_bMergePos = true;

				m_fMergeDelay = 0;
			}

			if(m_fMergeEventPos > m_fMergeDefaultPos)
			{
				m_fMergeEventPos = m_fMergeDefaultPos;
			}
		}
		else
		{
			m_fMergeEventPos -= Time.deltaTime * 700;

			// At 0 the halves have met, so the result is shown fully opaque and its experience is
			// granted once per run.
			if(m_fMergeEventPos < 0)
			{
				m_fMergeEventPos = 0;

				m_bMerge = false;

				m_bMergePos = false;
				
				m_sprCompleteCar.alpha = 1;
				
				m_sprMergeCar[0].enabled = false;
				
				m_sprMergeCar[1].enabled = false;

				long nExp = DataManager.Instance.GetCarData().GetExp(m_nMergeID);

				DataManager.Instance.GetAccount().AddExp(nExp);
			}
		}
		
		
		// Opposite signs move the two halves in mirror image from the center.
		m_sprMergeCar[0].transform.localPosition = new Vector3( m_fMergeEventPos, 0,0);
		
		m_sprMergeCar[1].transform.localPosition = new Vector3(-m_fMergeEventPos, 0,0);
	}


	public void SetMerge(int nID, bool bMerge)
	{
		m_bMerge = bMerge;

		m_bMergePos = false;

		m_nMergeID = nID;

		string strPicture = DataManager.Instance.GetCarData().GetPicture(nID);
		
		m_sprCompleteCar.alpha = 0.5f;
		
		m_sprMergeCar[0].enabled = true;
		
		m_sprMergeCar[1].enabled = true;

		m_sprMergeCar[0].spriteName = strPicture;

        m_sprMergeCar[1].spriteName = strPicture;

		m_fMergeEventPos = 0;

	}


	public void SetEffect(bool bEnable)
	{
		m_bEnableEffect = bEnable;

		m_fEffectTime = 0;

		m_objMergeEffect.SetActive(bEnable);
	}
}
