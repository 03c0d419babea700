using UnityEngine;

public class AutoDiasble : MonoBehaviour {
	
	public float m_fLifeTime = 1.0f;
	
	private float m_fDefaultLifeTime = 1.0f;
	// Use this for initialization
	void Start () {
		m_fDefaultLifeTime = m_fLifeTime;
	}
	
	// Update is called once per frame
	void Update () {
		m_fLifeTime -= Time.deltaTime;

		if (m_fLifeTime < 0) {
			// Reset before hiding so the next activation gets the full lifetime again.
			m_fLifeTime = m_fDefaultLifeTime;
			gameObject.SetActive(false);
		}
	}
}
