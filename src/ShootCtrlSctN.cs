using System;
using UnityEngine;

/// <summary>
/// Spreads the news of shots and deaths: pedestrians around run away from the place, and the
/// Shoots and Death listeners (the police) are told who shot or who died.
/// </summary>
public class ShootCtrlSctN : MonoBehaviour
{
    public static ShootCtrlSctN Instance;

    public event Action<GameObject> Shoots;
    public event Action<GameObject> Death;

    private const float deathRadius = 10f;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Pedestrians within radius of the shooter flee from it.
    /// </summary>
    public void CheckPedestriansAfterShooting(Transform shooter, float radius)
    {
        ScarePedestrians(shooter.position, radius);
        if (Shoots != null)
            Shoots(shooter.gameObject);
    }

    /// <summary>
    /// Fits HealScr.OnDeath: sender is the unit that died.
    /// </summary>
    public void CheckPedestriansAfterDeath(GameObject sender)
    {
        ScarePedestrians(sender.transform.position, deathRadius);
        if (Death != null)
            Death(sender);
    }

    private void ScarePedestrians(Vector3 pos, float radius)
    {
        Collider[] cols = Physics.OverlapSphere(pos, radius);
        for (int i = 0; i < cols.Length; i++)
        {
            WlkrMainCtrl walker = cols[i].GetComponent<WlkrMainCtrl>();
            // Only plain pedestrians; bandits and cops derive from the walker and act for
            // themselves.
            if (walker != null && walker.GetType() == typeof(WlkrMainCtrl) && walker.Info.lane != null)
                walker.Retreat(pos);
        }
    }
}
