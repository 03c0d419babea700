/*
 * Spins the object each frame about the local axis chosen by m_nType, and MoveTrack can scroll its
 * renderer's texture.
 */
using UnityEngine;

public class WheelAnimation : MonoBehaviour
{
	private Renderer render;
	public int m_nType;
	public Vector2 UVDirection = new Vector2(1, 0);
	public float m_fSpeed = 1.0f;


	void Start()
	{
		render = GetComponent<Renderer>();
	}

	// Update is called once per frame
	void Update()
	{
		UpdateRotate ();
	}


	void UpdateRotate()
	{
		if (m_nType == 0) 
		{
			// With m_fSpeed at 1, this turns 1000 degrees per second, about 2.8 turns.
			transform.Rotate (new Vector3 (Time.deltaTime * 1000 * m_fSpeed, 0, 0));
		} 
		else if (m_nType == 1) 
		{
			transform.Rotate (new Vector3 (0, Time.deltaTime * 1000 * m_fSpeed, 0));
		} 
		else if (m_nType == 2) 
		{
			transform.Rotate (new Vector3 (0, 0, Time.deltaTime * 1000 * m_fSpeed));
		}
	}

	public void MoveTrack(Vector2 vector)
	{
		if (render == null || render.material == null)
			return;

		Vector2 Track = Vector2.zero;
		if (UVDirection.x != 0)
			Track.x = vector.x * UVDirection.x;
		if (UVDirection.y != 0)
			Track.y = vector.x * UVDirection.y;

		// Scaling by frame time makes the offset advance by Track per second; render is set in
		// Start, so calls before that return early.
		render.material.mainTextureOffset += Track * Time.deltaTime;
	}
}
