/*
 * Controls the full-screen map camera: one finger pans it and two fingers pinch-zoom it, kept
 * within the bounds of the map sprites. Awake measures those bounds, stores the inverse of the
 * camera's starting orthographic size, and gives the minimap camera a render texture. Every change
 * ends in Calibration, which clamps size and position and recomputes mapScaleFactor. Icons and the
 * player arrow use that ratio to scale with zoom. Touch state lives in two parallel lists, indexed
 * together, of finger ids and last screen positions.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace GameMaps
{
  public class NMCtrlN : MonoBehaviour
  {
    public GameObject SpritesMap;
    const float zoomedMapSize = 100f;
    public static NMCtrlN I;

    [HideInInspector] public float mapScaleFactor = 1f;

    [SerializeField] public Camera mapCam;
    [SerializeField] public Camera miniMapCam;
    [SerializeField] float zoomCoef = 0.9f;
    [SerializeField] public Material miniMapMaterial;

    int m_Id1 = -1;
    float invStartCamSize;
    float x0Limit, x1Limit, z0Limit, z1Limit, xDelta, zDelta, sizeCap;
    List<int> tFingerIds = new List<int>();
    List<Vector2> tPositions = new List<Vector2>();
    Transform transCam;
    Vector3 calcHelper;
    Vector3 centerCam;
    Rect mRect;
    bool m_Dragging;
    Vector2 m_PreviousTouchPos1;
    Vector2 m_PreviousTouchPos2;

    /// <summary>
    /// Only shrinks the view. A size of 250 becomes 100, and the factor becomes 100 divided by the
    /// starting size.
    /// </summary>
    public static void SizeToZoomed()
    {
      if (I.mapCam.orthographicSize > zoomedMapSize)
      {
        I.mapCam.orthographicSize = zoomedMapSize;
        I.mapScaleFactor = I.mapCam.orthographicSize * I.invStartCamSize;
      }
    }

    public void Show(bool rly)
    {
      mapCam.enabled = rly;
      gameObject.SetActive(rly);
      if (rly) MapOnPlayer();
      else     PurgeMapControl();
    }

    void InitMiniMap()
    {
      // 256×256 colour with a 24-bit depth buffer. The minimap material shows it as its main
      // texture.
      var rndTex = new RenderTexture(256 , 256 , 24);
      miniMapCam.targetTexture = rndTex;
      miniMapMaterial.SetTexture("_MainTex" , rndTex);
    }

    void MapOnPlayer()
    {
      // Centres the camera over the player while keeping its own height, then clamps the result.
      calcHelper = PlScrN.Info.TF.position;
      calcHelper.y = mapCam.transform.position.y;
      transCam.position = calcHelper;

      Calibration();
    }

    /// <summary>
    /// Scans every child SpriteRenderer and gathers the combined X and Z extents of the map.
    /// </summary>
    void MaxSize()
    {
      Vector2 min = new Vector2(float.MaxValue, float.MaxValue);
      Vector2 max = new Vector2(float.MinValue, float.MinValue);
      Vector3 v3;
      var renderers = SpritesMap.GetComponentsInChildren<SpriteRenderer>();
      for (int i = 0; i < renderers.Length; i++)
      {
        v3 = renderers[i].bounds.max;
        if (v3.x > max.x) max.x = v3.x;
        if (v3.z > max.y) max.y = v3.z;
        v3 = renderers[i].bounds.min;
        if (v3.x < min.x) min.x = v3.x;
        if (v3.z < min.y) min.y = v3.z;
      }
      // sizeCap is the orthographic size at which the whole map just fits. For a map 400 wide and
      // 200 deep, aspect 2 gives max(100, 100) = 100, while aspect 1 gives max(100, 200) = 200.
      sizeCap = Mathf.Max((max.y - min.y) / 2, (max.x - min.x) / (2 * mapCam.aspect));
      x0Limit = min.x;
      x1Limit = max.x;
      z0Limit = min.y;
      z1Limit = max.y;
    }

    void UpdateTouches()
    {
      // Nothing runs without touches. A new finger is only tracked if it begins inside the
      // camera's pixel rect.
      if (Input.touchCount > 0) /* тачи */
      {
        foreach (var t in Input.touches)
        {
          if (tFingerIds.Contains(t.fingerId))
          {
            if(t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
            {
              EndTouch(tFingerIds.FindIndex(x => x == t.fingerId));
            }
            else
            {
              UpdateMotionPoint(t.position , tFingerIds.FindIndex(x => x == t.fingerId));
            }
          }
          else if (t.phase == TouchPhase.Began && mRect.Contains(t.position))
          {
            StartTouch(t.fingerId, t.position);
          }
        }
        // Pinch zoom compares squared distances, so the square root gives the plain distance
        // ratio. Fingers going from 100 px to 200 px apart give sqrt(10000 / 40000) = 0.5, halving
        // the size, which zooms in.
        if (tFingerIds.Count > 1)
        {
          if (baseDist == 0f)
          {
            baseDist = (tPositions[1] - tPositions[0]).sqrMagnitude;
            baseCamSize = mapCam.orthographicSize;
          }
          else
          {
            currDist = (tPositions[1] - tPositions[0]).sqrMagnitude;
            mapCam.orthographicSize = baseCamSize * Mathf.Sqrt(baseDist / currDist);
          }
        }
        Calibration();
      }
    }

    /// <summary>
    /// Removes the finger from both lists. If one of the first two fingers ends while two or more
    /// remain, the pinch is rebased on the new pair so the size does not jump.
    /// </summary>
    private void EndTouch(int whatTouch)
    {
      tFingerIds.RemoveAt(whatTouch);
      tPositions.RemoveAt(whatTouch);
      if (tFingerIds.Count < 2)
      {
        baseDist = 0;
      }
      else if (whatTouch < 2)
      {
        baseDist = (tPositions[1] - tPositions[0]).sqrMagnitude;
        baseCamSize = mapCam.orthographicSize;
      }
    }

    private void StartTouch(int tFingerId , Vector2 tPos)
    {
      tFingerIds.Add(tFingerId);
      tPositions.Add(tPos);
    }

    private void LogTouches()
    {
    }

    Vector2 deltaPos;
    float baseDist;
    float currDist;
    float baseCamSize;
    /// <summary>
    /// The single-finger pan takes the per-frame screen delta, offsets it from the screen centre in
    /// the opposite direction, and converts that to world space. This makes the map follow the
    /// finger. The stored position is updated in every case, so the pinch code reads current
    /// positions.
    /// </summary>
    private void UpdateMotionPoint(Vector2 tPos, int whatTouch = 0)
    {
      if (tFingerIds.Count == 1)
      {
        deltaPos = tPos - tPositions[whatTouch];
        transCam.position = mapCam.ScreenToWorldPoint(centerCam - new Vector3(deltaPos.x, deltaPos.y, 0f));
      }
      tPositions[whatTouch] = tPos;
    }

    private void PurgeMapControl()
    {
      tFingerIds.Clear();
      tPositions.Clear();
    }

    /// <summary>
    /// Clamps the size to sizeCap and then to 20, so 20 wins if sizeCap is smaller. It then clamps
    /// the centre so the view stays inside the map. For example, X limits 0..400 with size 100 and
    /// aspect 1.5 give a half-width of 150, so X is clamped to 150..250. An axis narrower than the
    /// view is centred instead.
    /// </summary>
    void Calibration()
    {
      if (mapCam.orthographicSize > sizeCap) mapCam.orthographicSize = sizeCap;
      if (mapCam.orthographicSize < 20) mapCam.orthographicSize = 20;

      calcHelper = transCam.position;
      zDelta = mapCam.orthographicSize;
      xDelta = zDelta * mapCam.aspect;
      if (x0Limit + xDelta < x1Limit - xDelta)
        calcHelper.x =  Mathf.Clamp(calcHelper.x, x0Limit + xDelta, x1Limit - xDelta);
      else
        calcHelper.x = (x0Limit + x1Limit ) / 2f;
      if (z0Limit + zDelta < z1Limit - zDelta)
        calcHelper.z =  Mathf.Clamp(calcHelper.z, z0Limit + zDelta, z1Limit - zDelta);
      else
        calcHelper.z = (z0Limit + z1Limit ) / 2f;

      transCam.position = calcHelper;
      mapScaleFactor = mapCam.orthographicSize * invStartCamSize;
    }

    /// <summary>
    /// invStartCamSize is taken before the size is forced to 250, so mapScaleFactor is relative to
    /// the camera's size in the scene. Calibration recomputes it on the next change.
    /// </summary>
    void Awake()
    {
      I = this;
      transCam = mapCam.transform;
      MaxSize();
      centerCam = new Vector3(mapCam.pixelWidth * 0.5f, mapCam.pixelHeight * 0.5f, 0);
      mRect = mapCam.pixelRect;
      invStartCamSize = 1f / mapCam.orthographicSize;
      InitMiniMap();
      mapCam.orthographicSize = 250f;
    }

    void OnDestroy()
    {
    }

    void Update()
    {
      UpdateTouches();
    }
  }
}
