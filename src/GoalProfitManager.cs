/*
 * Shows a rising coin-and-amount popup for a car's profit and removes itself once the car is gone.
 * SetCar and SetCoin attach the popup to its car and coin objects, and SetProfit shows the amount
 * and restarts the popup at its base position. Each frame the popup drifts upward at 100 units per
 * second until just over one second has passed, then hides and deactivates the coin. Every two
 * seconds it checks whether the car still exists and, if not, destroys the coin and itself.
 */
using UnityEngine;

public class GoalProfitManager : MonoBehaviour 
{
	GameObject			m_objCar;

	GameObject			m_objCoin;

	UISprite 			m_sprCoin;

	UILabel 			m_lbProfit;

	float				m_fLifeTime;

	bool				m_bEnable;

	float				m_fCheckCarTime;
	// Use this for initialization
	void Start () 
	{
		m_sprCoin = GetComponentInChildren<UISprite>();

		m_lbProfit  = GetComponentInChildren<UILabel>();

		m_sprCoin.enabled = false;

		m_lbProfit.enabled = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		UpdateViewProfit();

		UpdatCheckCar();
	}

	void UpdateViewProfit()
	{
		if(!m_bEnable)
		{
			return;
		}

		m_fLifeTime += Time.deltaTime;

		if(m_fLifeTime > 1)
		{
			m_sprCoin.enabled = false;

			m_lbProfit.enabled = false;

			m_bEnable = false;

			// m_objCoin must already have been set through SetCoin, or this call fails when a
			// shown profit expires.
			m_objCoin.SetActive(false);
		}

		transform.localPosition = new Vector3(310, transform.localPosition.y + Time.deltaTime * 100, 0);
	}

	void UpdatCheckCar()
	{
		m_fCheckCarTime += Time.deltaTime;

		if(m_fCheckCarTime > 2.0f)
		{
			m_fCheckCarTime = 0;

			// Unity's overloaded check is true once the car's GameObject has been destroyed, not
			// only when it was never set.
			if(!m_objCar)
			{
				Destroy(m_objCoin);
				Destroy(gameObject);
			}
		}


	}
	public void SetCar(GameObject objCar)
	{
		m_objCar = objCar;
	}

	public void SetCoin(GameObject objCoin)
	{
		m_objCoin = objCoin;
	}


	public void SetProfit(long nProfit)
	{
		m_sprCoin.enabled = true;

		m_lbProfit.enabled = true;

		// Uses the same banding as DataManager.GetThousandCommaText, so 2,500,000 shows as
		// "2,500K".
		m_lbProfit.text = GetThousandCommaText(nProfit);

		m_fLifeTime = 0;

		m_bEnable = true;

		transform.localPosition = new Vector3(310, 0, 0);
	}



	string GetThousandCommaText(long nNumber)
	{
		long leftover = 0;
		string str = string.Empty;



		if (nNumber == 0)
		{
			return "0";
		}
		if (nNumber > (long)(1000000000) * (long)(1000000))
		{
			leftover = nNumber / ((long)(1000000000) * (long)(1000));
			str = string.Format("{0:#,###}", leftover) + "AA";
		}
		else if (nNumber > (long)(1000000000) * (long)(1000))
		{
			leftover = nNumber / ((long)(1000000000));
			str = string.Format("{0:#,###}", leftover) + "B";
		}
		else if (nNumber > (long)(1000000000))
		{
			leftover = nNumber / ((long)(1000000));
			str = string.Format("{0:#,###}", leftover) + "M";
		}
		else if (nNumber > (long)(1000000))
		{
			leftover = nNumber / ((long)(1000));
			str = string.Format("{0:#,###}", leftover) + "K";
		}
		else
			str = string.Format("{0:#,###}", nNumber);




		return str;
	}
}
