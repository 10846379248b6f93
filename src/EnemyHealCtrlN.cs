/*
 * Runs one world-space health bar. ViewHealthSlider places it 2.25 units above an enemy and shows
 * the value, and LateUpdate keeps it following and facing away from the camera's forward. A
 * once-a-second CheckFightMode hides it when the value is near zero or the player has no damager.
 * Instance points at the latest one to wake.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyHealCtrlN : MonoBehaviour
{
	public Slider HealthSlider;
	
	private Transform EnemyElementsCanvasTransform;
	public GameObject MotionCamera;
	public Transform MotionCameraTransform;
	private Transform tform;
	private bool viewedHealthBar;
	public Image SliderFill;
	
	private Color red = Color.red;
	private Color yellow = Color.yellow;
	private Color green = Color.green;
	
	public static EnemyHealCtrlN Instance { get; private set; }

	private void Awake() {
		Instance = this;
		if (MotionCamera == null)
			MotionCamera = GameObject.Find("MotionCamera");
		if (MotionCameraTransform == null)
			MotionCameraTransform = MotionCamera.transform;
			
		GetComponent<Canvas>().worldCamera = MotionCamera.GetComponent<Camera>();
		EnemyElementsCanvasTransform = transform;
	}

	private void Start() {}	

	private void LateUpdate() {
		if (viewedHealthBar) {
			EnemyElementsCanvasTransform.forward = -MotionCameraTransform.forward;
			if (tform != null) {
				// 10000 is 100 units squared, so beyond that distance from the player the bar
				// hides.
				if ((PlScrN.Info.TF.position - tform.position).sqrMagnitude <= 10000f) {
					EnemyElementsCanvasTransform.position = tform.position + Vector3.up * 2.25f;	
				} else {
					DisableSlider();
				}
			} else {
				DisableSlider();
			}
		}
	}

    /// <summary>
    /// Without an enemy transform only the value and color change, and the position stays as it
    /// was.
    /// </summary>
    public void ViewHealthSlider(float healthValue, Transform enemyTransform = null) {
        
        if(enemyTransform != null) {
			tform = enemyTransform;
	
			EnemyElementsCanvasTransform.position = tform.position + Vector3.up * 2.25f;
			EnemyElementsCanvasTransform.forward = -MotionCameraTransform.forward;
            viewedHealthBar = true;
        } 
		
		HealthSlider.gameObject.SetActive(true);
		HealthSlider.value = healthValue;
		
		// Below 0.3 is red, 0.7 and up is green, and values between are yellow, so 0.5 shows
		// yellow.
		SliderFill.color = healthValue < 0.3f ? red : healthValue >= 0.7f ? green : yellow;
		
		InvokeRepeating("CheckFightMode", 0f, 1f);
    }
	
	private void CheckFightMode() {
		if (PlScrN.Info.DamagerControl != null) {
			// Values under 0.01 count as empty.
			if (HealthSlider.value >= 0.01f) {
				HealthSlider.gameObject.SetActive(true);
			} else {
				DisableSlider();
			}
		} else {
			DisableSlider();
		}
	}
	
	private void DisableSlider() {
		CancelInvoke("CheckFightMode");
		HealthSlider.gameObject.SetActive(false);
		viewedHealthBar = false;
	}
	
	public void PlayerDeath(GameObject sender) {
		DisableSlider();
	}
}
