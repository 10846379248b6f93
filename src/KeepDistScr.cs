/*
 * Each frame compares this car's distance from the player's car against two radii. Beyond
 * desiredDistance it caps the AI at 60; beyond terminationDist it stops checking and raises
 * OnTermination once. Back inside desiredDistance it lifts the cap. Reset re-arms the check after
 * a termination.
 */
using UnityEngine;

public class KeepDistScr : MonoBehaviour
{
	//*******************************************
	public float desiredDistance;
	public float terminationDist;

	//*******************************************
	public float minimalSpeed;
	public float maximumSpeed;

	public AboutCar playerInfo;
	private AboutCar thisInfo;

	//*******************************************
	public event UnityEngine.Events.UnityAction OnTermination;
    /// <summary>
    /// Once set, Update does nothing more until Reset clears it, so OnTermination fires at most
    /// once per arming.
    /// </summary>
    private bool terminated = false;

    private void Start()
	{
        thisInfo = GetComponent<AboutCar>();
	}

	private void Update()
	{
        
	    if (!terminated)
	    {

            if (thisInfo.TF == null)
                EditorDebugError.AnyError(
                        GetType(), "thisInfo.TF is null", true
                        );
            if (playerInfo.TF == null)
                EditorDebugError.AnyError(
                        GetType(), "playerInfo.TF is null", true
                        );

            // Squared distances avoid a square root: desiredDistance 30 is compared as 900.
            float sqrDistance = (thisInfo.TF.position - playerInfo.TF.position).sqrMagnitude;

	        if (sqrDistance > desiredDistance*desiredDistance)
	        {
                if (sqrDistance > terminationDist*terminationDist)
                {
                    terminated = true;

                    if (OnTermination != null)
                        OnTermination();
                }
                else
                {
	                // The cap is written only when limiting is off or the current maximum is 80 or
	                // more. A lower existing cap, for example 60, is left as it is.
	                if (!thisInfo.AI.limitSpeed ||
	                    !(thisInfo.AI.maximumSpeed < 80))
	                {
	                    thisInfo.AI.limitSpeed = true;
            	        thisInfo.AI.isSpeedLimited = true;

            	        thisInfo.AI.maximumSpeed = 60f;
        	            thisInfo.AI.speedLimit = 60f;
	                }
                }
	        }
	        else
	        {
                thisInfo.AI.limitSpeed = false;
                thisInfo.AI.isSpeedLimited = false;
            }
        }
    }

    public void Reset()
    {
        terminated = false;
    }


}
