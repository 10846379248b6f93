/*
 * Chooses and keeps a shooting target for the player. A short tap in the lower-left part of the
 * screen raycasts into the scene and locks the first suitable hit. FindNextTarget locks the
 * nearest visible, living registered mesh in range and view. While a target is held, Update turns
 * the player toward it unless the joystick is pushed hard sideways, and drops it once it leaves
 * view, range or a 60-degree cone around the camera. Locking sets the camera to AUTO and drives
 * the crosshair, while DisableTarget sets both back to THIRD. Start must run first, since it
 * fetches the camera and joystick.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CrshPlayer : MonoBehaviour
{
	public static CrshPlayer Instance;
	public Transform TARGET
	{
		get { return targTF; }
	}

	public bool HAS_TARGET
	{
		get { return targTF != null; }
	}

	[HideInInspector]
	public TargetCrosshair Crosshair;

	[Header("Camera:")]
    [HideInInspector]
    public FreeLookCam Cam;
	Camera MotionCamera;

	[Header("Player:")]
	private Transform playerTrans;

	[Header("Meshes:")]
	private List<Renderer> meshList = new List<Renderer>();

	private MobileJoystick Joystick;

	/// <summary>
	/// Sets the fraction of screen width and height, measured from the bottom-left, where taps
	/// count; at 1920x1080 a value of 0.7 accepts x up to 1344 and y up to 756. It is read only in
	/// Awake.
	/// </summary>
	public float K_SCREEN = 0.7f;
	private Transform targTF;
	private Quaternion tartRot, plTargRot;
	private Vector2 iniPos;
	private float mn_smoothN = 10f, invDpi = 96f;
	private HealScr targHeal, plHeal;
	CrLScrN carHeal;
	private Renderer rendChange;
	private Animator plAnim;

	/// <summary>
	/// Both target searches set this to 100 before they can lock a target, and Update drops the
	/// target once its squared distance reaches this value squared.
	/// </summary>
	private float weapRng;

	float ScreenWidthMax;
	float ScreenHeightMax;
	float ScreenWidthMin;
	float ScreenHeightMin;

	private void Awake()
	{
		Instance = this;

		plHeal = PlScrN.Info.LifeControl;
		// invDpi holds the inverse of the screen dpi, turning pixel distances into inch units for the
		// tap test.
		invDpi = 1f / Screen.dpi;

		Crosshair = GetComponent<TargetCrosshair>();
		playerTrans = transform;
		plAnim = GetComponent<Animator>();

		ScreenWidthMax = Screen.width * K_SCREEN;
		ScreenHeightMax = Screen.height * K_SCREEN;
		ScreenWidthMin = Screen.width * (1f - K_SCREEN);
		ScreenHeightMin = Screen.height * (1f - K_SCREEN);
	}

	private void Start()
	{
	    Cam = FreeLookCam.I;

        Joystick = MobileJoystick.I;
		MotionCamera = Cam.cam;
	}

	private void OnDisable()
	{
		DisableTarget();
	}

	private void Update()
	{
		if (!GameController.Paused && plHeal.isLived)
		{
			int tc = Input.touchCount;
			if (tc > 0)
			{
				for (int i = 0; i < tc; i++)
				{
					var touch = Input.GetTouch(i);
					Vector3 _pos = touch.position;
					// Touches outside the tap region are ignored, so gestures there never start or
					// end a tap.
					if (_pos.x <= ScreenWidthMax && _pos.y <= ScreenHeightMax)
					{
						if (touch.phase == TouchPhase.Began)
						{
							iniPos.x = _pos.x;
							iniPos.y = _pos.y;
						}
						else if (touch.phase == TouchPhase.Ended && ((_pos.x - iniPos.x)*(_pos.x - iniPos.x) + (_pos.y - iniPos.y)*(_pos.y - iniPos.y))*invDpi < 25f)
						{
							// This runs on a touch end whose squared pixel travel times invDpi
							// stays under 25, which counts as a tap rather than a drag. At 400 dpi
							// a 40-pixel move gives 1600/400 = 4, a tap, while a 100-pixel move
							// gives exactly 25, not a tap. The start position is shared by all
							// touches.
							iniPos = TransEx.V2Zero;
							CheckTargets(_pos);
						}
					}
				}
			}

			if (targTF != null)
			{
				var d = targTF.position - playerTrans.position;
				// Auto-turning is skipped while the joystick x axis is at or beyond 0.8 either
				// way, so strong sideways input keeps control.
				if (Joystick.PublicMotion.x < 0.8f && Joystick.PublicMotion.x > -0.8f)
				{
					tartRot = Quaternion.LookRotation(d, TransEx.V3Up);
					// Only yaw is taken from the look rotation, and the player's pitch and roll
					// stay as they are.
					var _euler = playerTrans.rotation.eulerAngles;
					_euler.y = tartRot.eulerAngles.y;
					plTargRot = Quaternion.Euler(_euler);
					var _distRot = Mathf.DeltaAngle(playerTrans.rotation.eulerAngles.y, plTargRot.eulerAngles.y);
					// Gaps over 2.5 degrees are closed gradually by mn_smoothN times the frame
					// time, and smaller gaps snap straight to the target yaw.
					playerTrans.rotation = _distRot > 2.5f || _distRot < -2.5f? Quaternion.Lerp(playerTrans.rotation, plTargRot, mn_smoothN*TmngrScr.TimeDeltaTime) : plTargRot;
				}

				// The target is dropped when its renderer is missing or unseen, when it lies more
				// than 60 degrees off the camera forward, or when its squared distance reaches the
				// weapon range squared.
				if (rendChange == null || !rendChange.isVisible || Math.Abs(Vector3.Angle(d, Cam.thisTrans.forward)) > 60f || d.x*d.x+d.y*d.y+d.z*d.z >= weapRng*weapRng)
				{
					DisableTarget();
				}

				if (targHeal != null && targHeal.HP <= 0)
				{
					// A dead target loses its crosshair, but targTF stays set until one of the
					// checks above drops it, and clearing targHeal keeps this from repeating.
					Crosshair.DeactivateCrosshair();
					targHeal = null;
				}
			}
		}
	}

	public void CheckTarget()
	{
		// Drops the target when no health component is held or its HP has run out.
		if (targHeal == null || targHeal != null && targHeal.HP <= 0f)
		{
			DisableTarget();
		}
	}

	public void AddMeshToList(Renderer mesh)
	{
		// Renderers are registered once, and nulls are ignored, which keeps the candidate list
		// free of duplicates.
		if (mesh != null && !meshList.Contains(mesh))
		{
			meshList.Add(mesh);
		}
	}

	public void RemoveMeshFromList(Renderer mesh)
	{
		if (mesh != null && meshList.Contains(mesh))
		{
			meshList.Remove(mesh);
		}
	}

	/// <summary>
	/// Returns true only when a target was locked. With no gun it returns false and leaves the
	/// current target as it is. When guns are drawn and nothing qualifies, it clears the target.
	/// </summary>
	public bool FindNextTarget()
	{
		bool bind = false;
		RaycastHit info;
		Transform ttf = null;

		if (PlCtrl.I.ControlWeapon.Weapon.CurrentTypeWeapon != TypeWeapon.NoGun)
		{
			weapRng = 100f;
			float dist = weapRng * weapRng;
			rendChange = null;
			float d;

			Renderer m = null;
			// Walking backward lets destroyed renderers be removed without skipping the next
			// entry.
			for (int i = meshList.Count - 1; i >= 0; i--)
			{
				m = meshList[i];
				if (m == null)
				{
					meshList.RemoveAt(i);
					continue;
				}
				if (m.isVisible)
				{
					HealScr h = m.GetComponentInParent<HealScr>();
					if (h != null && h.HP > 0f)
					{
						// The renderer's parent transform is treated as the target, and distance
						// is measured to it.
						var ct = m.transform.parent;
						Vector3 v = ct.position - playerTrans.position;
						d = v.x * v.x + v.y * v.y + v.z * v.z;
						Vector3 f = Cam.thisTrans.forward;
						float ang = Vector3.Angle(v, f);
						if (d <= dist && ang < 60f && ang > -60f)
						{
							// The line of sight starts one unit ahead along the camera forward and
							// one unit up, and the first collider hit must be tagged AI.
							if (Physics.Linecast(playerTrans.position + f + TransEx.V3Up, ct.position + TransEx.V3Up, out info) && info.collider.CompareTag("AI"))
							{
								// Narrowing dist to each accepted candidate makes the loop end on
								// the nearest one.
								dist = d;
								rendChange = m;
								ttf = ct;
							}
						}
					}
				}
			}

			if (rendChange != null && rendChange.isVisible)
			{
				bind = true;
				SetTarget(ttf, true);
			}
			else
			{
				DisableTarget();
			}
		}
		return bind;
	}

	/// <summary>
	/// Accepts a car with a CrLScrN Life above 0, or anything with a HealScr above 0; otherwise it
	/// leaves targTF null. The renderer used for visibility checks is looked up in children unless
	/// the mesh search already supplied it.
	/// </summary>
	private void SetTarget(Transform targ, bool isMeshFinded = false)
	{
		if (targ != null)
		{
			bool _car = targ.GetComponent<AboutCar>();
			targTF = targ;
			if (_car)
				carHeal = targTF.GetComponent<CrLScrN>();
			targHeal = targTF.GetComponent<HealScr>();
			if (_car && carHeal != null && carHeal.Life > 0f || targHeal != null && targHeal.HP > 0f)
			{
				if (!isMeshFinded)
				{
					rendChange = _car ? targTF.GetComponentInChildren<MeshRenderer>() : (Renderer)targTF.GetComponentInChildren<SkinnedMeshRenderer>();
				}
				// The current camera state is kept as PrevState before the switch to AUTO.
				Cam.PrevState = Cam.CurrentState;
				Cam.CurrentState = CameraState.AUTO;
				Crosshair.SetTarget(targTF);

				tartRot = Quaternion.LookRotation(targTF.position - playerTrans.position, TransEx.V3Up);
				plTargRot = Quaternion.Euler(playerTrans.rotation.eulerAngles.x, tartRot.eulerAngles.y, playerTrans.rotation.eulerAngles.z);
			}
			else
			{
				targTF = null;
			}
		}
	}

	/// <summary>
	/// This is also called from OnDisable, so a disabled component never leaves the camera in AUTO
	/// or a crosshair on screen.
	/// </summary>
	public void DisableTarget()
	{
		rendChange = null;
		targHeal = null;
		targTF = null;
		Crosshair.ClearTarget();
		Cam.CurrentState = Cam.PrevState = CameraState.THIRD;
	}

	private void CheckTargets(Vector3 pos)
	{
		if (PlCtrl.I.ControlWeapon.Weapon.CurrentTypeWeapon != TypeWeapon.NoGun)
		{
			Ray ray = MotionCamera.ScreenPointToRay(pos);
			weapRng = 100f;

			// The ray reaches 90 units, and mask -5 covers every layer except layer 2, the Ignore
			// Raycast layer. RaycastAll returns hits in no guaranteed order, so the first match
			// below need not be the nearest.
			RaycastHit[] rs = Physics.RaycastAll(ray, weapRng*0.9f, -5, QueryTriggerInteraction.UseGlobal);
			{
				Collider coll;
				int len = rs.Length;
				for (int i = 0; i < len; i++)
				{
					coll = rs[i].collider;

					var _about = coll.GetComponent<AboutCar>();
					// A hit qualifies by its TrafficCar or AI tag, an AboutCar, or a CharAbout,
					// unless it is the player's own object.
					bool _found = (coll.CompareTag("TrafficCar") ||
					              coll.CompareTag("AI") ||
					              _about ||
					              coll.GetComponent<CharAbout>()) && PlScrN.Info.GO != coll.gameObject;
					if (_found && _about != null && _about.Details.BlockHowTarget)
					{
						_found = false;
					}

					if (coll != null && _found)
					{
						SetTarget(coll.transform);
						return;
					}
				}
			}
		}
		// Reached when no gun is drawn or no hit qualified, so a miss always clears the current
		// target.
		DisableTarget();
	}
}
