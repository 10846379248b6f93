/*
 * Builds and drives the two icons that stand for one tracked object: a world-space sprite on the
 * large map and a UI element on the minimap. The constructor instantiates both from prefabs,
 * parents them under MpObjCtrl's icon roots, and then applies the object's sprite, priority and
 * pulse setting. Play and stop requests are forwarded to the animation components of both icons
 * together. The _activeAnimation flag is read by MapObject.Reposition so that it does not
 * overwrite the scale while a pulse animation owns it.
 */
using UnityEngine;

namespace GameMaps
{
  public class AnimationIcon
  {
    public const float DefaultTimeFlashAnim = 3f;

    public bool activeAnimation => _activeAnimation;

    public MpIcN MapIcon;
    public MiniMapIcon MiniMapIcon;
    bool _activeAnimation = false;

    public AnimationIcon()
    {
    }

    public AnimationIcon(MpObjN inf)
    {
      MapIcon = Object.Instantiate(PrefabsData.Get("IconMap")).GetComponent<MpIcN>();
      MapIcon.Trans.parent = MpObjCtrl.MapIconsRoot;
      MapIcon.Trans.localRotation = TransEx.RotZero;
      MapIcon.isScaleable = inf.isMapScaleable;

      MiniMapIcon = Object.Instantiate(PrefabsData.Get("IconMiniMap")).GetComponent<MiniMapIcon>();
      MiniMapIcon.transform.SetParent(MpObjCtrl.MinimapIconsRoot);
      MiniMapIcon.transform.localScale = TransEx.V3One;

      SetSprite(inf.Sprite);
      SetPriority(inf.Priority);
      SetAnimations(inf.isPulsing);
    }
    /// <summary>
    /// A 90° turn about X lays the sprite, which is drawn in its local XY plane, flat into the
    /// world XZ plane.
    /// </summary>
    static Quaternion rotIcon = Quaternion.Euler(90, 0, 0);
    
    public void SetSprite (Sprite sprite)
    {
      if (sprite == null) return;

      // extents is half the sprite size, so the divisor is twice its width. A sprite 1 unit wide
      // gets 39.2 / 2 = 19.6, so every sprite ends up the same local width whatever its native
      // size.
      Vector3 scaleV3 = Vector3.one * 39.2f;
      scaleV3.x /= sprite.bounds.extents.x * 4;
      scaleV3.y /= sprite.bounds.extents.y * 4;
      MapIcon.Trans.localScale = scaleV3;
      MapIcon.Trans.rotation = rotIcon;

      // Kept so Reposition can multiply it by the current zoom factor without the result
      // compounding from frame to frame.
      MapIcon.baseScale = scaleV3;
      MapIcon.Icon.sprite = sprite;

      MiniMapIcon.Icon.sprite = sprite;
    }

    public void SetPriority (int priority)
    {
      MapIcon.Icon.sortingOrder = priority;
      // A higher priority gives a later sibling, which is drawn above earlier siblings in the
      // canvas.
      MiniMapIcon.Trans.SetSiblingIndex(priority);
    }

    public void SetAnimations (bool isPulse = false)
    {
      // Only pulsing objects get an animation type. Others keep the prefab's type, but their
      // minimap loop and play-on-enable flags are still set below.
      if (isPulse)
      {
        _activeAnimation = true;
        MapIcon.AnimControl.TA = SprtAnimPlayN.TypeAnimation.ShrinkEnlarge;
        MapIcon.AnimControl.Loop = true;
        MapIcon.AnimControl.PlayOnEnable = true;
        MiniMapIcon.AnimControl.TA = AnimationsInCanvas.TypeAnimation.ShrinkEnlarge;
      }

      MiniMapIcon.AnimControl.Loop = true;
      MiniMapIcon.AnimControl.PlayOnEnable = true;

      PlayAnim();
    }

    public void PlayAnim()
    {
      MapIcon.AnimControl.PlayAnim();
      MiniMapIcon.AnimControl.PlayAnim();
    }

    public void StopAnim()
    {
      MapIcon.AnimControl.StopAnim();
      MiniMapIcon.AnimControl.StopAnim();
    }

    /// <summary>
    /// Returns without change while an animation is already marked active, unless force is set.
    /// Otherwise it only raises the flag.
    /// </summary>
    public void FlashAnimationActive (float time, bool force)
    {
      if (_activeAnimation && !force) return;
      _activeAnimation = true;
    }

    public void FlashAnimationActive(bool force)
    {
      FlashAnimationActive(DefaultTimeFlashAnim, force);
    }
  }
}
