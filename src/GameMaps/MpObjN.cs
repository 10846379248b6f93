/*
 * Component that marks a scene object for display on the maps. It registers with MpObjCtrl on its
 * first Update rather than in Awake. Each frame it copies its position and rotation for the
 * controller to read. It unregisters when disabled, and its next Update after re-enabling
 * registers it again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameMaps
{
  public class MpObjN : MonoBehaviour
  {
    public enum ObjectType
    {
      Other,
      Gunshop,
      Hospital,
      Z,
      X,
      ProfitBuilding,
      MissionTarget
    }

    private ObjectType _type;
    public ObjectType type
    {
      set
      {
        _type = value;

        switch (value)
        {
          case ObjectType.Gunshop:
            break;
          default:
            break;
        }
      }
      get
      {
        return _type;
      }
    }

    [HideInInspector]
    public bool isVisible;
    [HideInInspector]
    public bool isAlwaysVisible;
    public float MaxDist = 25f;
    public Vector3 Pos;
    public Vector3 Dir;
    public float CurDist;
    public int ID;
    public int Priority;
    public bool isMapScaleable;
    public bool isPulsing;
    public Sprite Sprite;

    bool isRegistered;

    void Awake()
    {
      // An infinite or negative MaxDist opts the object out of distance culling.
      isAlwaysVisible = MaxDist == float.PositiveInfinity || MaxDist < 0f;
    }

    void Update()
    {
      if (!isRegistered)
      {
        // The controller never calls Show for always-visible objects, so their flag is raised
        // here, before registration.
        if (isAlwaysVisible) isVisible = true;

        isRegistered = true;
        MpObjCtrl.I.Registry(this);
      }

      Pos = transform.position;
      Dir = transform.rotation.eulerAngles;
    }

    void OnDisable()
    {
      MpObjCtrl.I.RemoveObject(this);
      isRegistered = false;
    }
  }
}
