/*
 * Manages a character's live and dead physical state. Awake caches the CharAbout component and the
 * starting layer, and Start then subscribes to the death event. SetDefault restores the layer, the
 * collider, dynamic physics and movement, optionally resets health and armor, and ejects the
 * character from any car. On death, the character leaves its car, moves to the dead layer, loses
 * its collider, turns kinematic and falls. Collisions are passed on to CollisionManager.
 */
using UnityEngine;

public class Character : MonoBehaviour 
{
    private CharAbout character;
    private int defaultLiveLayer;
    /// <summary>
    /// Layer given on death; SetDefault puts back the layer cached in Awake.
    /// </summary>
    private int DeadUnitLayer = 13;

    private void Awake()
    {
        character = GetComponent<CharAbout>();
        defaultLiveLayer = character.GO.layer;
    }

    private void Start()
    {
        character.LifeControl.OnDeath += ChangeLayerAfterDeath;
    }

    private void OnEnable()
    {
        // The player's object is not reset when it is re-enabled.
        if (PlScrN.Info.GO != character.GO)
        {
            SetDefault();
        }
    }

    public void SetDefault(bool isLife = true)
    {
        character.GO.layer = defaultLiveLayer;
        character.CLD.enabled = true;
        character.RB.isKinematic = false;
        character.MoveControl.SetDefault();

        if (isLife)
        {
            character.LifeControl.Set_Health_Armor(-1,-1);   
        }
        if (character.GetCarControl != null)
        {
            character.GetCarControl.GetOutOfVehicle();
        }
    }

    public void SetDefault (Vector3 pos, Quaternion rot, bool isLife = true)
    {
        SetDefault(isLife);

        character.TF.position = pos;
        character.TF.rotation = rot;
    }

    private void OnCollisionEnter(Collision coll)
    {
        CollisionManager.CollisionEnterCharacter(character, coll);
    }

    public void FallBack()
    {
        // Cancels a pending GetUp from FallBackAndGetUp, so a death fall is not undone one second
        // later.
        CancelInvoke();
        character.MoveControl.FallBack(true);
    }

    public void FallBackAndGetUp()
    {
        character.MoveControl.FallBack(true);
        // Invoked by name, so renaming GetUp silently breaks the get-up.
        Invoke("GetUp", 1);
    }

    private void GetUp()
    {
        character.MoveControl.FallBack(false);
    }

    private void ChangeLayerAfterDeath(GameObject sender)
    {
        if (character.GetCarControl != null)
        {
            character.GetCarControl.GetOutOfVehicle();
        }

        sender.layer = DeadUnitLayer;
        character.RB.isKinematic = true;
        character.CLD.enabled = false;

        FallBack();
    }

    private void OnDisable()
    {
        CancelInvoke();
    }
}
