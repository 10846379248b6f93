using UnityEngine;

public class AudioListenerController : MonoBehaviour {

	private Transform selfTransform;
	public static AudioListenerController I;

	private void Awake() {
		selfTransform = transform;
		I = this;
	}

	private void LateUpdate() {
		selfTransform.position = PlScrN.CurrentObjectPlayerControl.position;
	}
}
