/*
 * Plays a two-stage turbo animation that SetEffect starts: the label and ball show for just over
 * one second, then the car replaces the ball and the parking zone and climbs until the label hides
 * and the zone returns.
 */
using UnityEngine;

public class TurboEffect : MonoBehaviour 
{
	public UILabel m_lbTurbo;
	public GameObject m_objEffectBall;
	public GameObject m_objEffectCar;
	public GameObject m_objParkingZone;

	private bool m_bEffect;
	private float m_fTime = 0;

	private bool m_bCarEffect;
	private float m_fCarPos = 100.0f;
	// Use this for initialization
	void Start () 
	{
	}
	
	public void SetEffect()
	{
		m_fTime = 0;
		m_fCarPos = 100;
		m_bEffect = true;
		m_bCarEffect = false;
		m_lbTurbo.enabled = true;
		m_objEffectBall.SetActive (true);
		m_objEffectCar.SetActive (false);
	}

	// Update is called once per frame
	void Update () 
	{
		// Stays idle until SetEffect arms it.
		if (m_bEffect == false)
			return;

		if (m_bCarEffect == false) 
		{
			m_fTime += Time.deltaTime;
			if (m_fTime > 1f) 
			{
				m_objEffectBall.SetActive (false);
				m_bCarEffect = true;
				m_fCarPos = 215f;
				m_objEffectCar.SetActive (true);
				m_objParkingZone.SetActive (false);
			}
		}
		else if (m_bCarEffect == true) 
		{
			// Starting from 215 at 40 units per second, the car passes 310 after about 2.4
			// seconds.
			m_fCarPos += Time.deltaTime * 40f;
			if (m_fCarPos > 310f) 
			{
				m_bEffect = false;
				m_bCarEffect = false;
				m_fCarPos = 100f;
				m_objEffectCar.SetActive (false);
				m_objParkingZone.SetActive (true);
				m_lbTurbo.enabled = false;
			}

			m_objEffectCar.transform.position = new Vector3 (0.5f, m_fCarPos, 1.5f);
		}
	} 
}
