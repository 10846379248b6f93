/*
 * Turns a collision with a ridden car into damage and a knockdown. The car's speed is compared
 * against a threshold: 3 for the player and 1.5 for others. Others take five times more damage and
 * can add crime stars when the car belongs to the player.
 */
using System;
using UnityEngine;


public class CollisionManager
    {

    public static void CollisionEnterCharacter(CharAbout character, Collision coll)
    {
        var vehInfo = coll.gameObject.GetComponent<AboutCar>();

        if (vehInfo == null)
            return;
        if (!vehInfo.Controller.IsCarRiding())
            return;

        Vector3 pulse = vehInfo.RB.velocity;
        // Speed is the velocity magnitude; for example, a velocity of (6, 0, 8) gives 10.
        float pulseRv = (float) Math.Sqrt(pulse.x*pulse.x + pulse.y*pulse.y + pulse.z*pulse.z);

        bool player = character.GO == PlScrN.Info.GO;
        if (player)
        {
            if (pulseRv >= 3)
           
            {
                // Speed 10 gives 10 damage. The damage is clamped to 20 and truncated by the int
                // cast.
                character.LifeControl.TakeDamage((int)Mathf.Clamp(pulseRv, 0, 20), true, vehInfo.GO);
                character.Character.FallBackAndGetUp();
            }
            
            return;
        }

        if (pulseRv >= 1.5f)
        {
            character.LifeControl.TakeDamage((int)Mathf.Clamp(pulseRv * 5, 0, 100), true, vehInfo.GO);
            character.Character.FallBackAndGetUp();

            if (PlCtrl.I.CarControl.IsPlayerCar(vehInfo))
            {
                // Speed 10 against health 100 gives 20 × 0.1 = 2 stars. If the speed exceeds
                // health, the full 20 is given. Health is read after the damage above.
                CopContrlN.Instance.AddCrimeStar((int)(20 * (pulseRv > character.LifeControl.Health ? 1 : pulseRv / character.LifeControl.Health)));
            }
        }
    }
}
