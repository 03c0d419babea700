using UnityEngine;

public class RotorAni : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Spins 1000 degrees per second on Y, about 16.7 degrees a frame at 60 fps.
		transform.Rotate (new Vector3 (0.0f, (Time.deltaTime * 1000.0f), 0.0f));
	}
}
