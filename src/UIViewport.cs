using UnityEngine;

/// <summary>
/// Add this script to a camera and assign 2 transforms to be used as the viewport's corners.
/// You can use this script to improve performance (putting extra work into one camera in order
/// to make others less expensive), split screen-style games, only display part of your game's
/// contents, the list goes on.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;	// Source camera that determines the scene to display
	public Transform topLeft;	// Top-left corner
	public Transform bottomRight;	// Bottom-right corner
	public float fullSize = 1f;

	// Private variables
	Camera mCam;

	void Start ()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate()
	{
		// With a corner unassigned, the camera keeps its last rect and enabled state.
		if (topLeft != null && bottomRight != null)
		{
			if (topLeft.gameObject.activeInHierarchy)
			{
				// Convert the screen position into normalized viewport coordinates
				Vector3 screenTL = sourceCamera.WorldToScreenPoint(topLeft.position);
				Vector3 screenBR = sourceCamera.WorldToScreenPoint(bottomRight.position);
				// Viewport rects start at the bottom-left, so y comes from the bottom-right corner
				// and the top edge from the top-left one.
				Vector2 tl = new Vector2(screenTL.x / Screen.width, (screenBR.y / Screen.height));
				Vector2 br = new Vector2(screenBR.x / Screen.width, (screenTL.y / Screen.height));
			
				// Calculate the viewport rectangle
				Rect rect = new Rect(tl.x, tl.y, br.x - tl.x, br.y - tl.y);
				// Orthographic size scales with the rect height to keep world scale; fullSize 1
				// and a height of 0.25 give 0.25.
				float viewportHeight = fullSize * rect.height;

				// Assign the rectangle to the camera if it changed
				if (rect != mCam.rect) mCam.rect = rect;
				if (mCam.orthographicSize != viewportHeight) mCam.orthographicSize = viewportHeight;

				// Activate the camera
				mCam.enabled = true;
			}
			else
			{
				mCam.enabled = false;
			}
		}
	}
}
