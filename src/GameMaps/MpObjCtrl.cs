/*
 * Singleton that owns every registered MapObject and updates them in LateUpdate. MpObjN components
 * register themselves and are removed when disabled. The static root properties give new icons
 * their parents and return null until an instance has run Awake. Each frame it shows or hides
 * objects by their distance to the player, repositions the visible ones, and moves and turns the
 * player's arrows on both maps.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameMaps
{
  public class MpObjCtrl : MonoBehaviour
  {
    public static Transform MapIconsRoot => I == null ? null : I.mapIconsRoot;
    public static RectTransform MinimapIconsRoot => I == null ? null : I.minimapIconsRoot;

    static Vector3 playerMapArrowStartScale = TransEx.V3One;
    public void Active(bool state)
    {
    }

    public Transform mapIconsRoot;
    public RectTransform minimapIconsRoot;
    public Transform playerMinimapArrow;
    public Transform playerMapArrow;
    public MapObject PlayerObject;

    List<MapObject> ListMapObjects = new List<MapObject>();

    public static MpObjCtrl I;

    void Awake()
    {
      // The first instance to wake becomes I. Any later duplicate removes its own component after
      // reporting itself.
      if (I == null)
        I = this;
      else
      {
        EditorDebugError.DublicateScript(GetType(), I.gameObject, gameObject, false);
        Destroy(this);
      }
    }

    public void Registry(MpObjN obj)
    {
      var mo = new MapObject(obj);
      ListMapObjects.Add(mo);
    }

    public void RemoveObject(MpObjN obj)
    {
      // Entries are matched by GameObject rather than by component reference.
      var mapObjToRemove = ListMapObjects.Find(x => x.MetricaInfo.gameObject == obj.gameObject);
      if (mapObjToRemove != null)
      {
        var i = ListMapObjects.IndexOf(mapObjToRemove);
        if (i > -1)
        {
          ListMapObjects.RemoveAt(i);
        }
        mapObjToRemove.RemoveObject();
      }
    }

    void ManualUpdate()
    {
      MapObject mo;

      var plNowPos = PlScrN.CurrentObjectPlayerControl.position;

      // Iterating backwards keeps the remaining indices valid if the list shrinks during the pass.
      for (int i = ListMapObjects.Count - 1; i >= 0; i--)
      {
        mo = ListMapObjects[i];
        if (!mo.MetricaInfo.isAlwaysVisible)
        {
          var delta = mo.MetricaInfo.Pos;
          delta.x -= plNowPos.x;
          delta.y -= plNowPos.y;
          delta.z -= plNowPos.z;

          // Squared distances avoid a square root. With MaxDist 25, an object is shown while
          // CurDist < 625, that is, closer than 25 units.
          mo.MetricaInfo.CurDist = delta.x * delta.x + delta.y * delta.y + delta.z * delta.z;
          mo.Show(mo.MetricaInfo.CurDist < mo.MetricaInfo.MaxDist * mo.MetricaInfo.MaxDist);
        }
        // Always-visible objects skip the distance test but are still repositioned whenever
        // isVisible is true.
        if (mo.MetricaInfo.isVisible)
        {
          mo.Reposition();
        }
      }

      tempV3 = PlScrN.CurrentObjectPlayerControl.position;
      tempV3.y = playerMapArrow.position.y;
      I.playerMapArrow.position = tempV3;
      // The minimap arrow turns by camera yaw minus player yaw, because the minimap itself is
      // rotated by the camera yaw in MapObject.Reposition.
      I.playerMinimapArrow.localRotation = Quaternion.Euler(0, 0, CameraSwitcher.Instance.MainCamera.camTrans.eulerAngles.y - PlScrN.CurrentObjectPlayerControl.rotation.eulerAngles.y);
      I.playerMapArrow.localRotation = Quaternion.Euler(90, 0, -PlScrN.CurrentObjectPlayerControl.rotation.eulerAngles.y);
      // The arrow scales with zoom, like the scaleable icons.
      I.playerMapArrow.localScale = NMCtrlN.I.mapScaleFactor * playerMapArrowStartScale;
    }

    void Start()
    {
      // Start runs after Awake, so this captures the arrow's scale as set up in the scene.
      playerMapArrowStartScale = playerMapArrow.localScale;
    }

    void LateUpdate()
    {
      ManualUpdate();
    }

    static Vector3 tempV3 = Vector3.zero;
  }
}
