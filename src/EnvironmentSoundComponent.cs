/*
 * Loops city ambience as 2D sound from a source obtained through AudioController, stopping it when
 * CarControl raises InVeh and replaying it on OutVeh.
 */
using UnityEngine;

public class EnvironmentSoundComponent : MonoBehaviour {
	public AudioClip citySoundsClip;
	private AudioSource m_City;

	private void Start() {
		AudioController.RegisterFreeSource (out m_City, false);
		m_City.clip = citySoundsClip;
		m_City.spatialBlend = 0f; //2D sound
		m_City.loop = true;
		m_City.volume = 0.7f;
		m_City.Play ();
	}

	private void OnGetInVehicle(VechInfN sender) {
		m_City.Stop ();
	}

	private void OnGetOutOfVehicle(VechInfN sender) {
		m_City.Play ();
	}

	/// <summary>
	/// Handlers stay attached only while this component is enabled and are detached in OnDisable,
	/// so a disabled component receives no vehicle events.
	/// </summary>
	private void OnEnable() {
		PlCtrl.I.CarControl.InVeh += OnGetInVehicle;
		PlCtrl.I.CarControl.OutVeh += OnGetOutOfVehicle;
	}

	private void OnDisable() {
		PlCtrl.I.CarControl.InVeh -= OnGetInVehicle;
		PlCtrl.I.CarControl.OutVeh -= OnGetOutOfVehicle;
	}
}
