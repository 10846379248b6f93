using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Points a screen-space arrow at trackPoint, hiding the arrow when there is no target or the
/// camera is inactive.
/// </summary>
public class GUICheckPointFinder : MonoBehaviour {

	public Image arrowImage;
	public Camera viewCam;
	public Transform trackPoint;
	RectTransform arrowTransform;

	void Start (){
		arrowTransform = arrowImage.GetComponent<RectTransform>();
		if (trackPoint == null){
			arrowImage.enabled = false;
		}
	}
	void LateUpdate(){
		if (viewCam.isActiveAndEnabled && trackPoint != null){
			ArrowPositioning();
		}else {
			if (arrowImage.enabled){
				arrowImage.enabled = false;
			}
		}
	}
	/// <summary>
	/// If the target is in front of the camera and inside the screen, the arrow sits just above it
	/// pointing down; otherwise it rides a ring around the screen centre pointing toward the
	/// target.
	/// </summary>
	private void ArrowPositioning () {
		//get position on screen for target
		var playerScreenPosition = viewCam.WorldToScreenPoint(trackPoint.position);
		//if target visible on screen then point to center of target
		if (playerScreenPosition.x < Screen.width && playerScreenPosition.x > 0 && playerScreenPosition.y < Screen.height && playerScreenPosition.y > 0 && playerScreenPosition.z > 0)
		{
			// Raising by half the arrow height keeps the arrow tip above the target instead of
			// covering it; x stays 25 px inside either edge.
			arrowTransform.position = new Vector2(Mathf.Clamp(playerScreenPosition.x, 25, Screen.width - 25), playerScreenPosition.y + arrowTransform.sizeDelta.y / 2);
			// 180 degrees about z flips the arrow so it points down at the target.
			arrowTransform.rotation = Quaternion.Euler(0, 0, 180);
		}
		else { // not visible get direction from camera
			var camDirection = trackPoint.position - viewCam.transform.position;
			//convert world space to local space
			camDirection = viewCam.transform.InverseTransformDirection(camDirection);
			//define position on circled screen
			var radialDistancePosition = new Vector3(Screen.width/2,Screen.height/2,0) + arrowTransform.up * 500;
			//get rotation based on screen position
			arrowTransform.rotation = Quaternion.LookRotation(Vector3.forward, camDirection);
			//apply position first then clamp it so it stays on screen
			arrowTransform.position = new Vector2(Mathf.Clamp(radialDistancePosition.x, 50, Screen.width - 50), Mathf.Clamp(radialDistancePosition.y, 50, Screen.height - 50));
		}
		if (!arrowImage.enabled){
			arrowImage.enabled = true;
		}
	}

	/// <summary>
	/// A null target hides the arrow on the next LateUpdate.
	/// </summary>
	public void SetTarget (Transform target){
		this.trackPoint = target;
	}
}
