using UnityEngine;

/// <summary>
/// Runs in the editor too, so the viewport follows the panel while editing the scene.
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour {
	
	public Camera sourceCamera;         // This is the normal game camera.
	public Transform topLeft;
	public Transform bottomRight;

	private Camera mCam;
	public float fullSize = 1f;
	void Start ()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main;
	}


	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{		
			// Only topLeft's active state decides whether this camera renders.
			if (topLeft.gameObject.activeInHierarchy) 	// the gameobject is visible
			{

				// Screen position of the sourceCamera's bounding transforms (e.g. panel edges)
				Vector3 topLeftPos = sourceCamera.WorldToScreenPoint(topLeft.position);
				// Screen y grows upward, so the bottom edge comes from bottomRight. On 1000x500,
				// corners at (200,400) and (600,100) give x 0.2, y 0.2, width 0.4, height 0.6.
				Vector3 bottomRightPos = sourceCamera.WorldToScreenPoint(bottomRight.position);
				
				// Panel's rectangle, sans rotation
				Rect rect = new Rect(topLeftPos.x / Screen.width, bottomRightPos.y / Screen.height,
					(bottomRightPos.x - topLeftPos.x) / Screen.width, (topLeftPos.y - bottomRightPos.y) / Screen.height);
				
				// Scale the size such as it would be in orthographic mode
				float size = fullSize * rect.height;

				if (rect != mCam.rect)
					mCam.rect = rect;

				// Size follows the panel height: fullSize 1 at height 0.6 gives 0.6.
				if (mCam.orthographicSize != size)
					mCam.orthographicSize = size;

				mCam.enabled = true;
			} 
			else 
			{
				mCam.enabled = false;	// the gameobject is invisible
			}
		}
	}
}
