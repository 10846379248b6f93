/*
 * Vector helpers: cached readonly direction constants and conversions that pick, move or drop axes
 * between Vector3 and Vector2, plus a struct that says where a spawned prefab goes and a class
 * that instantiates effect prefabs by name through StaticCarData.
 */
using UnityEngine;

public static class TransEx
{
    public static readonly Vector3 V3Zero = Vector3.zero;
    /// <summary>
    /// Shared scratch vectors; because Vector2 and Vector3 are structs, each helper returns a copy
    /// rather than the field itself.
    /// </summary>
    static Vector2 tmpV2;
    public static readonly Vector2 V2Zero = Vector2.zero;
    /// <summary>
    /// Vector3.one converts implicitly to Vector2 by dropping z, so this is (1, 1).
    /// </summary>
    public static readonly Vector2 V2One = Vector3.one;

    public static readonly Vector3 V3Back = Vector3.back;
    public static readonly Vector3 V3Right = Vector3.right;

    public static readonly Vector3 V3Left = Vector3.left;
    public static readonly Vector3 V3Up = Vector3.up;

    public static readonly Vector3 V3Forward = Vector3.forward;
    public static readonly Vector3 V3One = Vector3.one;

    static Vector3 tmpV3;
    public static readonly Quaternion RotZero = Quaternion.identity;

    public static readonly Vector3 V3Down = Vector3.down;


    /// <summary>
    /// Uses x and z as the 2D x and y, e.g. (3, 5, 7) gives (3, 7).
    /// </summary>
    public static Vector2 V3toV2_xz(Vector3 v)
    {
        tmpV2.x = v.x;
        tmpV2.y = v.z;

        return tmpV2;
    }

    public static Vector2 V3toV2N_xz(Vector3 v)
    {
        tmpV2.x = v.x;
        tmpV2.y = v.z;

        return tmpV2.normalized;
    }

    public static Vector2 V3toV2_xy(Vector3 v)
    {
        tmpV2.x = v.x;
        tmpV2.y = v.y;

        return tmpV2;
    }

    public static Vector2 V3toV2_yz(Vector3 v)
    {
        tmpV2.x = v.y;
        tmpV2.y = v.z;

        return tmpV2;
    }

    /// <summary>
    /// v arrives by value, so zeroing y flattens the copy onto the ground plane without changing
    /// the caller's vector.
    /// </summary>
    public static Vector3 V3_x0z(Vector3 v)
    {
        v.y = 0;
        return v;
    }




    public static Vector3 V3N_x0z(Vector3 v)
    {
        v.y = 0;
        return v.normalized;
    }



    /// <summary>
    /// Moves z into y and clears z, e.g. (3, 5, 7) becomes (3, 7, 0) before it is normalized.
    /// </summary>
    public static Vector3 V3N_xyz_to_xz0(Vector3 v)
    {
        v.y = v.z;
        v.z = 0;
        return v.normalized;
    }


    public static Vector3 V2toV3_xy0(Vector2 v)
    {
        tmpV3.x = v.x;
        tmpV3.y = v.y;
        tmpV3.z = 0;

        return tmpV3;
    }

    public static Vector3 V2toV3N_xy0(Vector2 v)
    {
        tmpV3.x = v.x;
        tmpV3.y = v.y;
        tmpV3.z = 0;

        return tmpV3.normalized;
    }

    public static Vector3 V3_xz0(Vector3 v)
    {
        v.y = v.z;
        v.z = 0;
        return v;
    }

    public static Vector3 V3N_xz0(Vector3 v)
    {
        v.y = v.z;
        v.z = 0;
        return v.normalized;
    }
}



public struct DefaultParameters
{
    /// <summary>
    /// Prefab name to load
    /// </summary>
    public string namePrefab;

    /// <summary>
    /// Position
    /// </summary>
    public Vector3 position;

    /// <summary>
    /// Rotaion
    /// </summary>
    public Quaternion rotation;

    /// <summary>
    /// local or world position/rotation
    /// </summary>
    public Space space;

    /// <summary>
    /// Instantiate GO with parent parent
    /// </summary>
    public Transform parent;

    /// <summary>
    /// Constructors that take a parent use local space; the others use world space with no parent.
    /// </summary>
    public DefaultParameters(string s, Vector3 p, Quaternion r, Space sp, Transform par)
    {
        this.namePrefab = s;
        this.position = p;
        this.rotation = r;
        this.space = sp;
        this.parent = par;
    }

    public DefaultParameters(string s, Vector3 p, Quaternion r)
    {
        this.namePrefab = s;
        this.position = p;
        this.rotation = r;

        this.space = Space.World;
        this.parent = null;
    }

    public DefaultParameters(Vector3 p, Quaternion r)
    {
        // namePrefab is left empty here; AddExplosion and AddSparks overwrite it, so these
        // constructors suit them.
        this.namePrefab = string.Empty;
        this.position = p;
        this.rotation = r;

        this.space = Space.World;
        this.parent = null;
    }

    public DefaultParameters(Transform par)
    {
        this.namePrefab = string.Empty;
        this.position = TransEx.V3Zero;
        this.rotation = Quaternion.identity;

        this.space = Space.Self;
        this.parent = par;
    }

    public DefaultParameters(string s, Transform par, Vector3 p, Quaternion r)
    {
        this.namePrefab = s;
        this.position = p;
        this.rotation = r;

        this.space = Space.Self;
        this.parent = par;
    }
}

public class VisualEffectController
{
    public const string explosionForce = "Explosion";
    public const string sparks = "Sparks";

    public VisualEffectController()
    {

    }

    /// <summary>
    /// dp is a copy, so setting namePrefab here leaves the caller's struct unchanged; the damage
    /// and force components are added only when requested, and force is written into ExpForceScrN.
    /// </summary>
    public static GameObject AddExplosion(DefaultParameters dp, bool useDmg = false, bool useForce = false, float force = 0)
    {
        dp.namePrefab = VisualEffectController.explosionForce;

        GameObject go = AddGO(dp);

        if (useDmg) go.AddComponent<ExpDmgScr>();
        if (useForce) go.AddComponent<ExpForceScrN>().explosionForce = force;

        return go;
    }

    public static GameObject AddSparks(DefaultParameters dp)
    {
        dp.namePrefab = VisualEffectController.sparks;

        return AddGO(dp);
    }

    public static GameObject AddGO(DefaultParameters dp)
    {
        GameObject go = GameObject.Instantiate(StaticCarData.Get(dp.namePrefab));

        Transform tr = go.transform;
        // The parent is set before placing, so with Space.Self the position and rotation are
        // relative to that parent, and without a parent they act as world values.
        if (dp.parent != null) tr.SetParent(dp.parent);
        if (dp.space == Space.Self)
        {
            tr.localPosition = dp.position;
            tr.localRotation = dp.rotation;
        }
        else
        {
            tr.position = dp.position;
            tr.rotation = dp.rotation;
        }

        return go;
    }

    public static void DestroyGO(GameObject go)
    {
        // Null is skipped; Unity removes the object at the end of the frame.
        if (go != null) GameObject.Destroy(go);
    }
}
