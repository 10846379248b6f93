/*
 * Draws four corner markers framing a target on screen. Each frame Update moves this RectTransform
 * to the target's screen point. Once per target, it measures the parent CapsuleCollider into width
 * and height offsets 5% larger and shows the markers. SetCornerPositions then lays them out. When
 * target becomes null, the offsets are zeroed and the markers hidden. ImageAnimation is indexed in
 * step with ImageMarkers, and SetCornerPositions fills four corners.
 */
using UnityEngine;

public class TargReworkN : MonoBehaviour {

    public Camera combatCam;

    public GameObject target;
    public RectTransform[] ImageMarkers;
    private RectTransform rect;

    public bool highlighted = false;

    private float offset_w;
    private float offset_h;

    /// <summary>
    /// Start fills entry i from ImageMarkers[i]'s ColAnimN, so both arrays share indices.
    /// </summary>
    public ColAnimN[] ImageAnimation = new ColAnimN[4];
    private CapsuleCollider col;
    private GameObject measured;

    //***************************************
    // Use this for initialization
    private void Awake() {
        rect = GetComponent<RectTransform>();
    }

    //***************************************
    // Use this for initialization
	private void Start () {

        // Zero offsets mean "not measured yet"; Update keeps measuring while either is zero.
        offset_h = offset_w = 0f;

        for (int i = 0; i < ImageMarkers.Length; i++) {

            ImageMarkers[i].gameObject.SetActive(false);

            ImageAnimation[i] = ImageMarkers[i].GetComponent<ColAnimN>();
            // Markers start hidden with animation off until a collider is found.
            if (ImageAnimation[i])
                ImageAnimation[i].enabled = false;
        }
	}
	
    //***************************************
	// Update is called once per frame
	void Update () {  

        if (target != null) {

            //=========== Position =============
            rect.position = combatCam.WorldToScreenPoint(target.transform.position);

            // A new target is measured afresh; the cached collider and size belong to the old one.
            if (target != measured) {
                measured = target;
                col = null;
                offset_h = offset_w = 0f;
            }

            //========== Offsets ============
            if (offset_h == 0f || offset_w == 0f) {
                
                // Without a CapsuleCollider in the target's parents, measuring is retried every
                // frame and the markers stay hidden.
                if (!col) {
                    // The collider is cached until the target changes.
                    col = target.GetComponentInParent<CapsuleCollider>();
                }

                if (col) {

                    // For example, radius 0.5 and height 2 give offset_w 0.525 and offset_h 2.1.
                    offset_w = col.radius * 1.05f;
                    offset_h = col.height * 1.05f;

                    for (int i = 0; i < ImageMarkers.Length; i++) {

                        ImageMarkers[i].gameObject.SetActive(true);

                        // Animation follows highlighted only at the moment of measuring; later
                        // changes need SetImageAnimation.
                        if (ImageAnimation[i])
                            ImageAnimation[i].enabled = highlighted;
                    }
                }
            }

            //======= Borders =============
            SetCornerPositions();

        } else {
            
            // The offsets are zeroed here, so hiding runs only once after the target is lost.
            if (offset_h != 0f || offset_w != 0f) {

                offset_h = offset_w = 0f;

                SetImageAnimation(false); 
            }
        }
    }

    //*****************************************
    public void SetImageAnimation(bool isActive) {

        // false disables the animation and hides every marker; true shows every marker and enables
        // the animation.
        for (int i = 0; i < ImageMarkers.Length; i++) {

            if (isActive == false) {

                if (ImageAnimation[i])
                    ImageAnimation[i].enabled = false;

                ImageMarkers[i].gameObject.SetActive(false);
            } else {
                
                ImageMarkers[i].gameObject.SetActive(true);

                if (ImageAnimation[i])
                    ImageAnimation[i].enabled = isActive;
            }
        }
    }

    //*****************************************
    private void SetCornerPositions() {

        Transform _target = target.transform;
        //*************************************

        Vector3 _upAxis = Vector3.up;
        // The right axis is perpendicular to both world up and the camera-to-target direction, so
        // the frame spans sideways as seen from the camera. If the camera is directly above or
        // below, the cross product is zero and the corners meet horizontally.
        Vector3 _rightAxis = Vector3.Cross(_target.position - combatCam.transform.position, _upAxis).normalized;
        //*************************************
        Vector3[] _corners = new Vector3[4];
        //=====

        _corners[0] = combatCam.WorldToScreenPoint(_target.position - _rightAxis * offset_w + _upAxis * offset_h * 0.3f);  // LD
        // Corners 0 and 1 are raised by 0.3 of the height, and corners 2 and 3 lowered by 0.4.
        // With offset_h 2.1, that is 0.63 above and 0.84 below the target position.
        _corners[1] = combatCam.WorldToScreenPoint(_target.position + _rightAxis * offset_w + _upAxis * offset_h * 0.3f);  // RD

        _corners[2] = combatCam.WorldToScreenPoint(_target.position - _rightAxis * offset_w - _upAxis * offset_h * 0.4f);  // LU
        _corners[3] = combatCam.WorldToScreenPoint(_target.position + _rightAxis * offset_w - _upAxis * offset_h * 0.4f);  // RU

        //*************************************
        if (_corners[0].x < _corners[2].x) {
            // The projected corners are squared into a rectangle. Left corners take the larger x
            // and right corners the smaller x, so the width is the narrower of the two rows.
            _corners[0].x = _corners[2].x;
        } else {
            _corners[2].x = _corners[0].x;
        }

        if (_corners[1].x > _corners[3].x) {
            _corners[1].x = _corners[3].x;
        } else {
            _corners[3].x = _corners[1].x;
        }
        //=========
        if (_corners[0].y < _corners[1].y) {
            // Corners 0 and 1 share the larger y and corners 2 and 3 the smaller y, so the height
            // is the full vertical span.
            _corners[0].y = _corners[1].y;
        } else {
            _corners[1].y = _corners[0].y;
        }

        if (_corners[2].y < _corners[3].y) {
            _corners[3].y = _corners[2].y;
        } else {
            _corners[2].y = _corners[3].y;
        }

        //***************************************
        for(int i = 0; i < ImageMarkers.Length; i++) {
            // Marker i gets corner i, so ImageMarkers must be ordered as corners 0 to 3.
            ImageMarkers[i].position = _corners[i];
        }
    }
    //*****************************************
}
