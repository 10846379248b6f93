using UnityEngine;

/// <summary>
/// Melee attack of a character. While FightMode is on, one blow every HitInterval seconds hurts
/// the nearest living unit within Distance in front of the character.
/// </summary>
public class DmgScr : MonoBehaviour
{
    public int Damage = 5;
    public float Distance = 1.2f;
    public float HitInterval = 0.6f;

    private bool fightMode;
    private float nextHitTime;
    private HealScr selfHealth;
    private ThirdPersonCharacter moveControl;

    public bool FightMode
    {
        get { return fightMode; }
    }

    private void Awake()
    {
        selfHealth = GetComponent<HealScr>();
        moveControl = GetComponent<ThirdPersonCharacter>();
    }

    /// <summary>
    /// Starts or stops fighting; the first blow comes at once.
    /// </summary>
    public void FightOn(bool state)
    {
        fightMode = state;
        if (state)
            nextHitTime = Time.time;
        if (moveControl != null)
            moveControl.Attake(state ? 1 : 0);
    }

    private void OnDisable()
    {
        fightMode = false;
    }

    private void Update()
    {
        if (!fightMode || Time.time < nextHitTime)
            return;
        nextHitTime = Time.time + HitInterval;

        Vector3 pos = transform.position;
        Vector3 forward = transform.forward;
        HealScr target = null;
        float best = float.MaxValue;
        Collider[] cols = Physics.OverlapSphere(pos, Distance);
        for (int i = 0; i < cols.Length; i++)
        {
            HealScr h = cols[i].GetComponentInParent<HealScr>();
            if (h == null || h == selfHealth || !h.isLived)
                continue;
            Vector3 d = h.transform.position - pos;
            d.y = 0f;
            if (Vector3.Dot(d, forward) <= 0f)
                continue;
            if (d.sqrMagnitude < best)
            {
                best = d.sqrMagnitude;
                target = h;
            }
        }
        if (target != null)
            target.TakeDamage(Damage, false, gameObject);
    }
}
