/*
 * Pairs one MpObjN with its AnimationIcon and keeps both icons in step with it. MpObjCtrl calls
 * Show to toggle visibility and then calls Reposition every frame for visible objects. The map
 * icon floats at a fixed height above the object in world space, while the minimap icon is placed
 * relative to the player and turned with the camera's yaw.
 */
using UnityEngine;

namespace GameMaps
{
  public class MapObject
  {
    public const float realToMinimapCoeff = 2.5f;

    public AnimationIcon animationIcon;
    public MpObjN MetricaInfo;
    public int Priority;

    public MapObject(MpObjN obj)
    {
      SetObject(obj);
    }

    public MapObject ()
    {
      animationIcon = new AnimationIcon();
    }

    public void RemoveObject()
    {
      // The parameterless constructor leaves both icons null, so these checks make removal a no-op
      // for such objects.
      if (animationIcon == null) return;
      if (animationIcon.MapIcon != null)
      {
        Object.Destroy(animationIcon.MapIcon.GO);
      }

      if (animationIcon.MiniMapIcon != null)
      {
        Object.Destroy(animationIcon.MiniMapIcon.GO);
      }
    }

    public void SetObject(MpObjN obj)
    {
      MetricaInfo = obj;
      animationIcon = new AnimationIcon(obj);
    }

    public void Show (bool rly)
    {
      // Acts when either flag disagrees with the request. This re-syncs the GameObjects even when
      // isVisible was already set elsewhere.
      if (MetricaInfo.isVisible != rly || animationIcon.MiniMapIcon.GO.activeSelf != rly)
      {
        animationIcon.MapIcon.GO.SetActive(rly);
        animationIcon.MiniMapIcon.GO.SetActive(rly);
        MetricaInfo.isVisible = rly;
      }
    }

    public void Reposition()
    {
      // While a pulse is running, ShrinkEnlarge writes the scale itself, including the zoom
      // factor.
      if (animationIcon.MapIcon.isScaleable && !animationIcon.activeAnimation)
      {
        animationIcon.MapIcon.Trans.localScale = NMCtrlN.I.mapScaleFactor * animationIcon.MapIcon.baseScale;
      }

      Vector3 pos;

      pos.x = MetricaInfo.Pos.x;
      pos.y = 275f; //magic-height
      pos.z = MetricaInfo.Pos.z;
      animationIcon.MapIcon.Trans.position = pos;

      // The world XZ offset from the player becomes minimap XY.
      pos = MetricaInfo.Pos - PlScrN.CurrentObjectPlayerControl.position;
      pos.y = pos.z;
      pos.z = 0;

      pos *= realToMinimapCoeff;

      float len = pos.magnitude;
      // The offset is clamped to a radius of 100. For example, an offset of x 40, z 30 gives 50 ×
      // 2.5 = 125, which is cut to 100 with the same direction.
      if (len > 100)
      {
        pos = pos.normalized * 100;
        len = 100;
      }
      // acos alone only covers 0..π, so for negative y the angle is mirrored to 2π − acos. A zero
      // length gets angle 0 to avoid dividing by zero.
      float ang = len < float.Epsilon ? 0f :
      pos.y >= 0 ? Mathf.Acos(pos.x / len) : 2 * Mathf.PI - Mathf.Acos(pos.x / len);

      // The camera's Y Euler angle is converted from degrees to radians and added, which rotates
      // the icon around the minimap centre.
      ang += Mathf.PI * FreeLookCam.I.camTrans.eulerAngles.y / 180;

      pos.x = len * Mathf.Cos(ang);
      pos.y = len * Mathf.Sin(ang);
      pos.z = 0f;

      animationIcon.MiniMapIcon.Trans.localPosition = pos;
    }
  }
}
