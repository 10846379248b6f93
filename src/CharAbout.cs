using UnityEngine;

/// <summary>
/// The parts of a character (the player, a cop, a bandit, a pedestrian) in one place. Parts not
/// set in the inspector are taken from the character's own object.
/// </summary>
public class CharAbout : MonoBehaviour
{
    public ImprovedAICharacterControl AI;
    public Animator Anim;
    public Character Character;
    public Collider CLD;
    public DmgScr DamagerControl;
    public VisualGetInCar GetCarControl;
    public HealScr LifeControl;
    public ThirdPersonCharacter MoveControl;
    public Rigidbody RB;
    public WeapScrN WeaponControl;

    public GameObject GO
    {
        get { return gameObject; }
    }

    public Transform TF
    {
        get { return transform; }
    }

    private void Awake()
    {
        if (AI == null) AI = GetComponent<ImprovedAICharacterControl>();
        if (Anim == null) Anim = GetComponent<Animator>();
        if (Character == null) Character = GetComponent<Character>();
        if (CLD == null) CLD = GetComponent<Collider>();
        if (DamagerControl == null) DamagerControl = GetComponent<DmgScr>();
        if (GetCarControl == null) GetCarControl = GetComponent<VisualGetInCar>();
        if (LifeControl == null) LifeControl = GetComponent<HealScr>();
        if (MoveControl == null) MoveControl = GetComponent<ThirdPersonCharacter>();
        if (RB == null) RB = GetComponent<Rigidbody>();
        if (WeaponControl == null) WeaponControl = GetComponent<WeapScrN>();
        if (AI != null && AI.Character == null) AI.Character = this;
    }
}
