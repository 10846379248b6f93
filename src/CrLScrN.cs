using System;
using UnityEngine;

/// <summary>
/// A car's life. Damage lowers Life; at none the car dies: its passengers get out, it explodes,
/// a wreck takes its place, and then whoever handles OnAfterDeath (the traffic spawner) takes
/// the car back, or else it is destroyed.
/// </summary>
public class CrLScrN : MonoBehaviour
{
    public float MaxLifes = 100f;
    [HideInInspector] public float Life;
    /// <summary>
    /// Takes no damage and no push from explosions.
    /// </summary>
    public bool Immortal;
    public float ExplosionForce = 10f;

    public event Action<GameObject> OnDeath;
    public event Action<GameObject> OnAfterDeath;
    /// <summary>
    /// Raised with the damage each time any car takes some.
    /// </summary>
    public static event Action<float> GlobalCarTakeDamage;

    void Awake()
    {
        Life = MaxLifes;
    }

    public void SetDamage(float damage)
    {
        if (Immortal || Life <= 0f || damage <= 0f) return;

        Life -= damage;
        if (GlobalCarTakeDamage != null)
            GlobalCarTakeDamage(damage);

        if (Life <= 0f)
            Death();
    }

    void Death()
    {
        Life = 0f;
        GameObject go = gameObject;
        Transform tf = transform;
        Rigidbody rb = GetComponent<Rigidbody>();
        Vector3 velocity = rb != null ? rb.velocity : Vector3.zero;

        if (OnDeath != null)
            OnDeath(go);

        VehicleDetails details = GetComponent<VehicleDetails>();
        if (details != null)
            details.KickAllPassengers();

        VisualEffectController.AddExplosion(new DefaultParameters(tf.position, tf.rotation), true, true, ExplosionForce);

        // The wreck pool knows the car by the ID its body's colouring carries.
        Renderer body = details != null ? details.ModelRenderer : null;
        if (DestroyedVechN.I != null && body != null)
        {
            MeshFilter mesh = body.GetComponent<MeshFilter>();
            RandVechCol colour = body.GetComponent<RandVechCol>();
            if (mesh != null && colour != null)
                DestroyedVechN.I.PutWreckAtPos(body.transform, mesh, colour.ID, velocity);
        }

        if (OnAfterDeath != null)
            OnAfterDeath(go);
        else
            Destroy(go);
    }
}
