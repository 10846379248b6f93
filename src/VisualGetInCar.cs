/*
 * Drives a character from finding a vehicle to boarding it, through three modes: None, Detect and
 * Seat. In Detect, Update scans a sphere around the character at intervals for the nearest vehicle
 * not blocked for seating. Through SetTarget this raises SetVehicle whenever the chosen vehicle
 * changes. SeatInVehicle gets an entrance transform and switches to Seat, which sends the AI to
 * the entrance and subscribes to arrival, stop, fall and death events. Arrival boards the
 * character through AddPassenger, and any other of those events breaks the attempt. The component
 * is enabled only while Detect or Seat runs, and Awake must run first to fetch CharAbout.
 */
using UnityEngine;
using System;

public class VisualGetInCar : MonoBehaviour {
	const float defaultTimeSeat = 1f;
	const float defaultRadius = 2f;

	public event Action EndSeat;
	public event Action BrakeSeat;

	public event Action<VechInfN> SetVehicle;
	public event Action<VechInfN> InVehicle;
	public event Action<VechInfN> OutVehicle;

	/// <summary>
	/// A value of zero or less turns the walk-away check off. The default of 100 breaks boarding
	/// past 10 units.
	/// </summary>
	[Range(-1, float.MaxValue)]
	public float SquareDistanceToBrake = 100;
	[Range(1, float.MaxValue)]
	public float DetectRadius = defaultRadius;
	[Range(0, 2)]
	public float TimeBetweenDetect = 0.5f;

	enum GetVehicleMode {
		None,
		Detect,
		Seat,
	}

	GetVehicleMode mode;

	Transform seatTarget;

	CharAbout characterInfo;
	
	float detectTime;

	VechInfN curVeh;
	VechInfN targetVeh;
	bool isTargetVeh;
	// The vehicle whose death breaks the seat attempt: targetVeh as it was when the walk began.
	VechInfN seatVeh;

	bool CharInVeh;

	GetVehicleMode Mode {
		get {
			return mode;
		}
		// Leaving Seat always unsubscribes and stops the AI before the new mode starts. Detect
		// then turns the component back on, because DeactiveSeatVehicle has just turned it off.
		set {
			if (mode == value) return;
			switch(mode) {
				case GetVehicleMode.Seat:
					DeactiveSeatVehicle();
					break;
			}

			mode = value;

			switch(value) {
				case GetVehicleMode.Seat:
					ActiveSeatVehicle();
					break;
				case GetVehicleMode.Detect:
					enabled = true;
					// Zero makes the first scan happen on the next Update.
					detectTime = 0f;
					break;
				case GetVehicleMode.None:
					enabled = false;
					break;
			}
		}
	}

	/// <summary>
	/// The radius is clamped to at least 1, so 0.5 becomes 1. One scan runs at once instead of
	/// waiting for Update, and the nearest vehicle it finds is the one boarded.
	/// </summary>
	public void GoToVehicle(float radDetect = defaultRadius) {
		if (CharInVeh) return;

		DetectRadius = radDetect < 1f ? 1f : radDetect;
		DetectingVehicle();

		SeatInVehicle();
	}

	public void BeginDetectVehicle() {
		if (CharInVeh) return;

		Mode = GetVehicleMode.Detect;

	}

	public void DisableDetect() {
		Mode = GetVehicleMode.None;
	}

	void SetTarget(VechInfN newVeh) {
		bool targetStatus = isTargetVeh;

		if (newVeh == null && targetStatus) targetStatus = false;

		// SetVehicle fires only when the target reference changes, and a change to null counts.
		if (
			( isTargetVeh != targetStatus) 
			|| (newVeh != targetVeh)
			) {

			isTargetVeh = targetStatus;
			targetVeh = newVeh;

			if (SetVehicle != null) SetVehicle(targetVeh);
		}
	}

	public VechInfN GetCurrentVehicle() {
		return curVeh;
	}

	public bool CharInVehicle {
		get {
			return CharInVeh;
		}
	}

	void DetectingVehicle() {
		VechInfN nearVeh = null;
		VechInfN veh;

		Vector3 pos = characterInfo.TF.position;
		Vector3 vehPos = Vector3.zero;

		Collider[] col = Physics.OverlapSphere(pos, DetectRadius);
		float squareDist = float.MaxValue;
		float curDist;

		// Squared distances avoid a square root. Because the comparison is strict, when two
		// vehicles tie the collider met first in this backward loop wins. If nothing qualifies,
		// nearVeh stays null and the target is cleared.
		for (int i = col.Length - 1; i >= 0; i--) {
			veh = col[i].GetComponent<VechInfN>();
			if (veh == null || veh.DetailsVehicle.BlockSeat) continue;

			vehPos = veh.TF.position;

			curDist = (pos.x - vehPos.x) * (pos.x - vehPos.x) + (pos.y - vehPos.y) * (pos.y - vehPos.y) + (pos.z - vehPos.z) * (pos.z - vehPos.z);
			if (curDist < squareDist) {
				squareDist = curDist;
				nearVeh = veh;
			}
		}

		SetTarget(nearVeh);
	}

	public bool SeatInVehicle(VechInfN veh = null) {
		if (CharInVeh) return false;
		if (veh != null) {
			SetTarget(veh);
		}

		// An attempt already in progress is not restarted.
		if (Mode == GetVehicleMode.Seat || targetVeh == null) return false;

		if (targetVeh.DetailsVehicle.BlockSeat) return false;

		if (!targetVeh.DetailsVehicle.TryGetEntrance(characterInfo.TF, out seatTarget)) return false;

		Mode = GetVehicleMode.Seat;
		// True means the walk has started, not that the character is seated.
		return Mode == GetVehicleMode.Seat;
	}

	public void StopSeatInVehicle() {
		if (Mode == GetVehicleMode.Seat) 
			OnBrakeSeat();
	}

	/// <summary>
	/// The walk is skipped and AddPassenger is tried at once. Mode is left unchanged.
	/// </summary>
	public bool ForceSeatInVehicle(VechInfN veh = null) {
		if (CharInVeh) return false;
		if (veh != null) {
			SetTarget(veh);
		}

		if (targetVeh == null || targetVeh.DetailsVehicle.BlockSeat) return false;

		return EndSeatInVehicle();
	}

	bool EndSeatInVehicle() {
		if((targetVeh != null) && (targetVeh.DetailsVehicle.AddPassenger(characterInfo.GO))) {
			curVeh = targetVeh;
			CharInVeh = true;

			if (InVehicle != null) InVehicle(curVeh);
			if (EndSeat != null) EndSeat();
			
			return true;
		}

		return false;
	}

	public void GetOutOfVehicle() {
		// If ExitPass fails while CharInVeh is set, the else branch still clears the state and
		// unparents the character, but OutVehicle is not raised.
		if (curVeh != null && curVeh.DetailsVehicle.ExitPass(characterInfo.GO)) {
			characterInfo.TF.SetParent(null, true);
			if (!characterInfo.GO.activeSelf) characterInfo.GO.SetActive(true);

			VechInfN old = curVeh;
			curVeh = null;
			CharInVeh = false;

			SetTarget(null);

			if (OutVehicle != null) OutVehicle(old);

		} else if(CharInVeh) {
			CharInVeh = false;
			SetTarget(null);
			characterInfo.TF.SetParent(null, true);
		}
		
	}

	void OnDeathAny(GameObject sender) {
		OnBrakeSeat();
	}
	
	/// <summary>
	/// Mode is reset first, so handlers of BrakeSeat see the subscriptions already removed and the
	/// AI stopped.
	/// </summary>
	void OnBrakeSeat() {
		Mode = GetVehicleMode.None;

		if (BrakeSeat != null) BrakeSeat();
	}

	/// <summary>
	/// Boarding runs before Mode leaves Seat, while targetVeh is still set. If AddPassenger fails,
	/// the attempt ends without raising BrakeSeat.
	/// </summary>
	void OnEndSeat() {
		EndSeatInVehicle();

		Mode = GetVehicleMode.None;
	}

	void ActiveSeatVehicle() {
		enabled = true;

		characterInfo.AI.SetTarget(seatTarget);
		// This delays the first walk-away check by one second.
		detectTime = defaultTimeSeat;
		
		characterInfo.AI.WasReachedTarget += OnEndSeat;
		characterInfo.AI.WasStopped += OnBrakeSeat;
		characterInfo.AI.WasDeactive += OnBrakeSeat;
		characterInfo.MoveControl.WasFallBack += OnBrakeSeat;

		characterInfo.LifeControl.OnDeath += OnDeathAny;

		seatVeh = targetVeh;
		seatVeh.LifeControlVehicle.OnDeath += OnDeathAny;
	}

	void DeactiveSeatVehicle() {
		enabled = false;

		characterInfo.AI.WasReachedTarget -= OnEndSeat;
		characterInfo.AI.WasStopped -= OnBrakeSeat;
		characterInfo.AI.WasDeactive -= OnBrakeSeat;
		characterInfo.MoveControl.WasFallBack -= OnBrakeSeat;
		
		characterInfo.LifeControl.OnDeath -= OnDeathAny;

		if (seatVeh != null) seatVeh.LifeControlVehicle.OnDeath -= OnDeathAny;

		if (characterInfo.AI.isActiveAndEnabled) characterInfo.AI.Stop();
	}
	// Use this for initialization
	void Awake () {
		characterInfo = GetComponent<CharAbout>();

		enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (mode == GetVehicleMode.Detect) {

			if (detectTime <= 0f) {
				detectTime = TimeBetweenDetect;
				DetectingVehicle();
			} else {
				detectTime -= TmngrScr.TimeDeltaTime;
			}

		} else if (mode == GetVehicleMode.Seat) {
			// The target vehicle may be gone; null here means the attempt is broken at once.
			if (targetVeh == null) {
				OnBrakeSeat();
				return;
			}
			if (detectTime <= 0f) {
				detectTime = defaultTimeSeat;
				Vector3 charPos = characterInfo.TF.position;
				Vector3 pos = targetVeh.TF.position;

				// Example: 11 units away gives 121, which is above the default of 100, so boarding
				// breaks.
				float sqrD = (charPos.x - pos.x) * (charPos.x - pos.x) + (charPos.y - pos.y) * (charPos.y - pos.y) + (charPos.z - pos.z) * (charPos.z - pos.z);

				if (SquareDistanceToBrake > 0 && sqrD > SquareDistanceToBrake) {
					OnBrakeSeat();
				}
				
			} else {
				detectTime -= TmngrScr.TimeDeltaTime;
			}
		} else if (mode == GetVehicleMode.None) {
			enabled = false;
		}
	}
}
