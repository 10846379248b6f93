using System;
using UnityEngine;

/// <summary>
/// Health and armour of a unit. Health and Armor are the maxima, HP and ARMOR the current values.
/// Damage is taken from armour first and the rest from health; when health reaches zero the unit
/// dies once and OnDeath is raised with its own GameObject.
/// </summary>
public class HealScr : MonoBehaviour
{
    /// <summary>
    /// Raised on every death, of any unit.
    /// </summary>
    public static event Action<InfoAboutDeathUnit> GlobalOnDeath;

    /// <summary>
    /// Raised with the damage every unit but the player takes.
    /// </summary>
    public static event Action<float> GlobalTakeDamage;

    public event Action<GameObject> OnDeath;
    public event Action OnResurrection;
    public event Action<int, int> OnChangeHealth;
    public event Action<int, int> OnChangeArmor;
    public event Action<int> TakenDamage;

    public int Health = 100;
    public int Armor = 0;

    public bool isLived = true;
    /// <summary>
    /// While set, damage is ignored (cutscenes).
    /// </summary>
    public bool isInvulnerable;

    private int hp;
    private int armor;

    /// <summary>
    /// Current health, kept within 0..Health.
    /// </summary>
    public int HP
    {
        get { return hp; }
        set
        {
            hp = Mathf.Clamp(value, 0, Health);
            if (OnChangeHealth != null)
                OnChangeHealth(hp, Health);
        }
    }

    /// <summary>
    /// Current armour, kept within 0..Armor.
    /// </summary>
    public int ARMOR
    {
        get { return armor; }
        set
        {
            armor = Mathf.Clamp(value, 0, Armor);
            if (OnChangeArmor != null)
                OnChangeArmor(armor, Armor);
        }
    }

    private void Awake()
    {
        hp = Health;
        armor = Armor;
    }

    /// <summary>
    /// Negative values mean the maximum. A dead unit that gets health back is alive again and
    /// OnResurrection is raised.
    /// </summary>
    public void Set_Health_Armor(int health = -1, int armorValue = -1)
    {
        bool wasDead = !isLived;
        HP = health < 0 ? Health : health;
        ARMOR = armorValue < 0 ? Armor : armorValue;
        isLived = hp > 0;
        if (wasDead && isLived && OnResurrection != null)
            OnResurrection();
    }

    public void SetMaxHP()
    {
        HP = Health;
    }

    public void SetMaxARMOR()
    {
        ARMOR = Armor;
    }

    /// <summary>
    /// ignoreArmor sends the whole damage to health (a car hit). sender is the object that dealt
    /// the damage, if known.
    /// </summary>
    public void TakeDamage(int damage, bool ignoreArmor = false, GameObject sender = null)
    {
        if (!isLived || isInvulnerable || damage <= 0)
            return;

        int toHealth = damage;
        if (!ignoreArmor && armor > 0)
        {
            int absorbed = Mathf.Min(armor, damage);
            ARMOR = armor - absorbed;
            toHealth -= absorbed;
        }
        if (toHealth > 0)
            HP = hp - toHealth;

        if (TakenDamage != null)
            TakenDamage(damage);

        bool isPlayer = PlScrN.Info != null && PlScrN.Info.GO == gameObject;
        if (!isPlayer)
        {
            if (GlobalTakeDamage != null)
                GlobalTakeDamage(damage);
            // The shared enemy health bar follows whoever the player hurts.
            if (sender != null && PlScrN.Info != null && sender == PlScrN.Info.GO && EnemyHealCtrlN.Instance != null)
                EnemyHealCtrlN.Instance.ViewHealthSlider(Health > 0 ? (float)hp / Health : 0f, transform);
        }

        if (hp <= 0)
            Death(sender);
    }

    /// <summary>
    /// The same as TakeDamage, for a hit at a known point.
    /// </summary>
    public void TakeDamage(int damage, bool ignoreArmor, Vector3 point, GameObject sender = null)
    {
        TakeDamage(damage, ignoreArmor, sender);
    }

    private void Death(GameObject killer)
    {
        isLived = false;
        if (OnDeath != null)
            OnDeath(gameObject);
        if (GlobalOnDeath != null)
            GlobalOnDeath(new InfoAboutDeathUnit(gameObject, killer));
    }
}
