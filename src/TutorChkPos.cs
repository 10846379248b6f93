/*
 * A trigger checkpoint. SetActive shows it, and when a collider tagged "Player" enters, OnReached
 * fires and the object deactivates itself.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class TutorChkPos : MonoBehaviour
{
    private bool isActive = false;
    public bool onlyCar = false;
    
    //================================
    public event UnityEngine.Events.UnityAction OnReached;
	public virtual void SetActive()
	{
        this.gameObject.SetActive(true);
        isActive = true;
	}

    public virtual void SetInActive()
    {
        this.gameObject.SetActive(false);
        isActive = false;
	}

	private void OnTriggerEnter(Collider coll)
    {

        if (coll.tag == "Player")
        {
            if (OnReached != null)
                OnReached();

            // Deactivating right after the event means each activation reports one arrival.
            SetInActive();
        }
    }
}
