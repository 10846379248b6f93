/*
 * Keeps an AI car pacing the player's car along waypoint paths. When the AI is ahead of the player
 * by waypoint index, Update sets Wait and brakes until the player catches up. Otherwise it picks a
 * speed cap from the distance. Far away, it lifts the cap or pins it at 80, and past DistExplode
 * it deals 200 damage through CrLScrN. Close by, it caps at the lower of the player's maximum and
 * the remembered speedLevel, braking when nearer than distanceCutoff and faster than the player.
 * Awake caches the player transform used for every distance check.
 */
using UnityEngine;

public class KeepUpScr : MonoBehaviour
{
	private AboutCar car;
	//*******************************************
	[HideInInspector]
	public AboutCar CarPlayer;
	//*******************************************
    private Transform playerTransform;
    private float speedLevel;
    public bool Wait;
    public float distanceCutoff = 20f;
    public float DistExplode = 200f; //Дистанция взрыва не обгоняющего ИИ
    //*******************************************
    // Используется в префабе 58 квеста, чтоб полицейский заранее уехал
    public bool notStarted;

	//*******************************************
	private void Awake()
	{
		car = GetComponent<AboutCar>();
		playerTransform = PlScrN.CurrentObjectPlayerControl;
	}
	//===========================================

    private void Update()
    {
        // Wait is set whenever the player's waypoint index is behind this car's, even in the same
        // frame it would otherwise drive.
        if (CarPlayer.AI.GetCurrentWPPointNum() < car.AI.GetCurrentWPPointNum())
        {
            Wait = true;
        }

        if (!Wait)
        {
            // speedLevel remembers this car's own cap for the min below; a maximum of exactly 81
            // is not copied into it.
            if (car.AI.maximumSpeed != 81f)
                speedLevel = car.AI.maximumSpeed;

            // The far threshold grows with this car's speed. With distanceCutoff 20 and a speed of
            // 10, it is 400 + 100 = 500, about 22.4 units.
            if ((playerTransform.position - transform.position).sqrMagnitude >
                distanceCutoff*distanceCutoff + car.RB.velocity.sqrMagnitude)
            {
                // A cap above 80 is released entirely; otherwise the cap is pinned at 80.
                if (car.AI.maximumSpeed > 80)
                {
                    car.AI.limitSpeed = false;
                    car.AI.isSpeedLimited = false;
                }
                else
                {
                    car.AI.limitSpeed = true;
                    car.AI.isSpeedLimited = true;

                    car.AI.maximumSpeed = 80f;
                    car.AI.speedLimit = 80f;
                }

                if ((playerTransform.position - transform.position).sqrMagnitude >
                    DistExplode*DistExplode)
                {
                    GetComponent<CrLScrN>().SetDamage(200f);
                }
            }
            else
            {
                var max = 81f;

                if (CarPlayer.AI != null)
                    max = CarPlayer.AI.maximumSpeed;

                car.AI.limitSpeed = true; car.AI.isSpeedLimited = true;

                // Inside distanceCutoff, with no velocity term, max drops to 80. The car brakes
                // lightly if it is more than 1 faster than the player.
                if ((playerTransform.position - transform.position).sqrMagnitude <
                    distanceCutoff * distanceCutoff)
				{
                    max = 80f;
                    if (car.AI.carSpeed > CarPlayer.AI.carSpeed + 1)
                        car.AI.EmergencyBrake(0.3f);
                }
				else
                {
                    car.AI.UnBrake();
                }

				// For example, a player maximum of 70 and a speedLevel of 90 give a cap of 70.
				car.AI.maximumSpeed = Mathf.Min(max, speedLevel);
				car.AI.speedLimit = Mathf.Min(max, speedLevel);
            }

            // The brake is released once speed falls below 1, so a braked car does not stay held.
            if (car.AI.carSpeed < 1)
            {
                car.AI.UnBrake();
            }
        }
        else if (CarPlayer.AI.GetCurrentWPPointNum() < car.AI.GetCurrentWPPointNum() || 
                (car.AI.GetCurrentWPPointNum() >= car.AI.GetPathLength() - 1 && CarPlayer.AI.GetCurrentWPPointNum() + 1 > 5))
        {
            // The wait branch keeps braking while the car is still ahead, or while it sits at its
            // last waypoint and the player's index plus one exceeds 5. The brake is full when
            // notStarted is set and 0.8 otherwise.
            car.AI.EmergencyBrake(notStarted ? 1f : 0.8f);
            car.AI.doNotReset = true;
        }
        else
        {
			// The player has caught up, so the brake is released and the car resumes pacing from
			// the next frame.
			car.AI.UnBrake();
            Wait = false;
            notStarted = false;
            car.AI.doNotReset = false;
        }
    }
}
