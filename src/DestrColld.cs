/*
 * Forwards this object's Unity trigger and collision enter and exit messages to public delegates,
 * so other code can react to its contacts; a message is dropped when its delegate is unset.
 */
using UnityEngine;

using UnityEngine.Events;


public class DestrColld : MonoBehaviour
{
    public UnityAction<Collider> OnTrEnter;
    public UnityAction<Collider> OnTrExit;
    public UnityAction<Collision> OnColEnter;
    public UnityAction<Collision> OnColExit;

    void OnTriggerEnter(Collider col)
    {
        if(OnTrEnter != null)
            OnTrEnter( col );
    }

    void OnTriggerExit( Collider col)
    {
        if(OnTrExit != null)
            OnTrExit( col );
    }

    void OnCollisionEnter(Collision col)
    {
        if(OnColEnter != null)
            OnColEnter( col );
    }

    void OnCollisionExit( Collision col)
    {
        if(OnColExit != null)
            OnColExit( col );
    }
}
