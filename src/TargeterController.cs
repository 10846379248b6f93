/*
 * Frames a world target with four screen corner markers through combatCam. Update keeps the
 * highlight object matched to highlighted and puts this rect on the target's screen point. It
 * sizes the frame from the nearest CapsuleCollider on the target or its parents, and markers
 * appear once one is found. Clearing target zeroes the size and hides the markers.
 */
using UnityEngine;
using UnityEngine.UI;

public class TargeterController : MonoBehaviour {
	public Camera combatCam; 
	
	public GameObject target;
	public GameObject highlight;

	/// <summary>
	/// Four markers are expected: SetCornerPositions uses indices 0 to 3, and ImageAnimation has
	/// four slots.
	/// </summary>
	public RectTransform[] ImageMarkers = new RectTransform[4];
	[HideInInspector]
	public AnimationsInCanvas[] ImageAnimation = new AnimationsInCanvas[4];
	private RectTransform rect;
	public bool highlighted;

	private float offset_w;
	private float offset_h;

	private CapsuleCollider capsule;
	private GameObject measured;

	void Awake (){
		rect = GetComponent<RectTransform>();
	}

	void Start () {
		if (highlight != null){
			highlight.SetActive(highlighted);	
		}
		offset_h = 0;
		offset_w = 0;
		for (int i = 0; i < ImageMarkers.Length; i++){
			ImageMarkers[i].gameObject.SetActive(false);
			ImageAnimation[i] = ImageMarkers[i].GetComponent<AnimationsInCanvas>();
			if (ImageAnimation[i]){
				ImageAnimation[i].enabled = false;
			}
		}
	}
	
	void Update () {
		if (highlight != null){
			if (!highlighted && highlight.activeSelf){
				highlight.SetActive(false);	
			}else if (highlighted && !highlight.activeSelf){
				highlight.SetActive(true);	
			}
		}
		
		if (target != null){
			rect.position = combatCam.WorldToScreenPoint(target.transform.position);
			// A new target is measured afresh; the cached capsule and size belong to the old one.
			if (target != measured){
				measured = target;
				capsule = null;
				offset_h = 0;
				offset_w = 0;
			}
			// A zero offset means unmeasured, so the lookup repeats every frame until a capsule is
			// found. Until then the corners get zero size at the pivot.
			if (offset_h == 0 || offset_w == 0){
				if (capsule == null){
					// The capsule is cached until the target changes.
					capsule = target.GetComponentInParent<CapsuleCollider>();
				}
				if (capsule != null){
					// Adds a 5% margin: radius 0.5 and height 2 give offset_w 0.525 and offset_h
					// 2.1.
					offset_w = capsule.radius * 1.05f;
					offset_h = capsule.height * 1.05f;
					for (int i = 0; i < ImageMarkers.Length; i++){
						ImageMarkers[i].gameObject.SetActive(true);
						if (ImageAnimation[i]){
							ImageAnimation[i].enabled = highlighted;
						}
					}
				}
			}
			SetCornerPositions();
		}else{
			// Runs only once after clearing, because it zeroes the offsets it tests.
			if (offset_h != 0 || offset_w != 0){
				offset_h = 0;
				offset_w = 0;
				SetImageAnimation(false);
			}
		}
	}

	public void SetImageAnimation(bool isActive){
		for (int i = 0; i < ImageMarkers.Length; i++){
			if (!isActive){
				if (ImageAnimation[i]){
					ImageAnimation[i].enabled = false;
				}
				ImageMarkers[i].gameObject.SetActive(false);
			}else{
				ImageMarkers[i].gameObject.SetActive(true);
				if (ImageAnimation[i]){
					ImageAnimation[i].enabled = isActive;
				}
			}
		}
	}

	/// <summary>
	/// Stops the animations but leaves the markers visible, unlike SetImageAnimation(false).
	/// </summary>
	public void StopColorAnimation(){
		for (int i = 0; i < ImageMarkers.Length; i++){
			if (ImageAnimation[i]){
				ImageAnimation[i].StopAnim();
				ImageAnimation[i].enabled = false;
			}
		}
	}

	private void SetCornerPositions ()
	{
		var t = target.transform;
		var up = Vector3.up;
		// A horizontal axis across the camera-to-target line, so the frame's width faces the view
		// as the camera moves.
		var right = Vector3.Cross(t.position - combatCam.transform.position, up).normalized;
		var positions = new Vector3[4];

		// Top corners sit 0.33 of offset_h above the pivot and bottom corners 0.66 below it. With
		// offset_h 2.1 that is 0.69 up and 1.39 down.
		positions[0] = combatCam.WorldToScreenPoint(t.position - right * offset_w + up * offset_h * 0.33f);
		positions[1] = combatCam.WorldToScreenPoint(t.position + right * offset_w + up * offset_h * 0.33f);
		positions[2] = combatCam.WorldToScreenPoint(t.position - right * offset_w - up * offset_h * 0.66f);
		positions[3] = combatCam.WorldToScreenPoint(t.position + right * offset_w - up * offset_h * 0.66f);

		// Each pair shares its outermost value: 0 and 2 take the larger x, 1 and 3 the smaller x,
		// 0 and 1 the larger y, and 2 and 3 the smaller y. This makes the projected quad an
		// axis-aligned rectangle.
		if (positions[0].x < positions[2].x){
			positions[0].x = positions[2].x;
		}else {
			positions[2].x = positions[0].x;
		}
		if (positions[1].x > positions[3].x){
			positions[1].x = positions[3].x;
		}else {
			positions[3].x = positions[1].x;
		}
		if (positions[0].y < positions[1].y){
			positions[0].y = positions[1].y;
		}else {
			positions[1].y = positions[0].y;
		}
		if (positions[2].y < positions[3].y){
			positions[3].y = positions[2].y;
		}else {
			positions[2].y = positions[3].y;
		}
		ImageMarkers[0].position = positions[0];
		ImageMarkers[1].position = positions[1];
		ImageMarkers[2].position = positions[2];
		ImageMarkers[3].position = positions[3];
	}
}
