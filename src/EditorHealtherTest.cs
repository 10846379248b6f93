/*
 * Inspector context-menu commands that deal 200 damage (Kill) or 10 damage (Damage) to the
 * player's current controlled object. A car's LifeControl is used if the object has AboutCar,
 * otherwise PlScrN.Info.LifeControl. Awake destroys this object as soon as it runs.
 */
using UnityEngine;

public class EditorHealtherTest : MonoBehaviour
{
    private void Awake()
    {
        // Trash, for test
        Destroy(gameObject);
    }

    [ContextMenu("Kill")]
    public void KillPlayer()
    {
        AboutCar car = PlScrN.CurrentObjectPlayerControl.GetComponent<AboutCar>();
        if (car)
        {
            car.LifeControl.SetDamage(200);
        }
        else
        {
            PlScrN.Info.LifeControl.TakeDamage(200);
        }
    }

    [ContextMenu("Damage")]
    public void Takedamage()
    {
        AboutCar car = PlScrN.CurrentObjectPlayerControl.GetComponent<AboutCar>();
        if (car)
        {
            car.LifeControl.SetDamage(10);
        }
        else
        {
            PlScrN.Info.LifeControl.TakeDamage(10);
        }
    }
}
