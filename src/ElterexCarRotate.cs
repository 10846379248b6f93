/*
 * Damages the car by 5 for each accumulated second that its z rotation stays between 150 and 210
 * degrees, roughly upside down.
 */
using UnityEngine;

public class ElterexCarRotate : MonoBehaviour
{
    public Transform tf;
    public CrLScrN car;
    public float z;

    private float currTime;
    private float dmgTimer = 1f;

    private void Start()
    {
        tf = GetComponent<Transform>();
        car = GetComponent<CrLScrN>();
    }

    private void Update()
    {
        z = tf.rotation.eulerAngles.z;

        if(z > 150 && z < 210)
        {
            // The timer resets only after damage is applied, so time from separate flips adds up.
            currTime += Time.deltaTime;

            if (currTime >= dmgTimer)
                SetDMG();
        }
    }

    private void SetDMG()
    {
        currTime = 0;

        if (car != null)
            car.SetDamage(5);        
    }
}
