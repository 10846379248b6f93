/*
 * Moves doorObj between the poses of doorClosed and doorOpened, blending position, rotation and
 * local scale along doorCurve. OpenDoor and CloseDoor set the state, raise the start callback,
 * stop any running move and start MoveDoor from the door's current pose. MoveDoor then snaps to
 * the target, sets the final state and raises the end callback.
 */
using UnityEngine;

using UnityEngine.Events;
using System;
using System.Collections;


public class CrDoorLrp : MonoBehaviour
{
    public float doorTime = 5f;
    [SerializeField] private Transform doorObj;
    [SerializeField] private Transform doorClosed;
    [SerializeField] private Transform doorOpened;
    [SerializeField] private AnimationCurve doorCurve = AnimationCurve.Linear( 0f, 0f, 1f, 1f );
    public Action OnOpenStart;
    public Action OnOpenEnd;
    public Action OnCloseStart;
    public Action OnCloseEnd;

    Coroutine DoorMovement;
    /// <summary>
    /// Defaults to Close, the first enum member, so a new door counts as closed and CloseDoor
    /// returns at once.
    /// </summary>
    State state;

    public bool isOpen { get { return state == State.Open; } }

    [ContextMenu( "OpenDoor" )]
    public void OpenDoor()
    {
        if(state == State.Open || state == State.Opening)
            return;
        state = State.Opening;
        if(OnOpenStart != null)
            OnOpenStart();
        // Stopping the old coroutine keeps two moves from writing the transform together; the new
        // one starts from wherever the old one stopped.
        if(DoorMovement != null)
            StopCoroutine( DoorMovement );
        DoorMovement = StartCoroutine( MoveDoor() );
    }

    [ContextMenu( "CloseDoor" )]
    public void CloseDoor()
    {
        if(state == State.Close || state == State.Closing)
            return;
        state = State.Closing;
        if(OnCloseStart != null)
            OnCloseStart();
        if(DoorMovement != null)
            StopCoroutine( DoorMovement );
        // Unity cannot start a coroutine on an inactive object, so here the state is left at
        // Closing.
        if(gameObject.activeInHierarchy)
            DoorMovement = StartCoroutine( MoveDoor() );
    }

    IEnumerator MoveDoor()
    {
        bool open = state == State.Opening;
        Vector3 stPos = doorObj.position;
        Vector3 stSca = doorObj.localScale;
        Quaternion stRot = doorObj.rotation;
        Vector3 enPos = (open) ? doorOpened.position : doorClosed.position;
        Vector3 enSca = (open) ? doorOpened.localScale : doorClosed.localScale;
        Quaternion enRot = (open) ? doorOpened.rotation : doorClosed.rotation;

        bool chPos = (doorObj.position != enPos);
        bool chRot = (doorObj.rotation != enRot);
        bool chSca = (doorObj.localScale != enSca);

        float timePassed = 0f;
        // Duration is doorTime scaled by the share of the path still left, using the smaller of
        // position and scale progress; rotation is not counted. Example: doorTime 5, position
        // halfway, scale unchanged gives min(0.5, 1) = 0.5, so timeCap = 2.5. If neither position
        // nor scale changes, timeCap is 0 and the loop is skipped.
        float timeCap =
            doorTime - doorTime *
            (!open ?
             Mathf.Min( chPos ? InverseLerp( doorOpened.position, doorClosed.position, doorObj.position ) : 1f,
                           1f,
                           chSca ? InverseLerp( doorOpened.localScale, doorClosed.localScale, doorObj.localScale ) : 1f,
                           1f ) :
             Mathf.Min( chPos ? InverseLerp( doorClosed.position, doorOpened.position, doorObj.position ) : 1f,
                           1f,
                           chSca ? InverseLerp( doorClosed.localScale, doorOpened.localScale, doorObj.localScale ) : 1f,
                           1f ));
        while(timePassed < timeCap)
        {
            yield return null;
            timePassed += TmngrScr.TimeDeltaTime;
            if(chPos)
            {
                // Vector3.Lerp clamps t, so overshooting timeCap on the last frame does not pass
                // the target.
                doorObj.position = Vector3.Lerp( stPos, enPos, doorCurve.Evaluate(timePassed / (timeCap)));
            }
            if(chRot)
            {
                doorObj.rotation = Quaternion.Lerp( stRot, enRot, doorCurve.Evaluate( timePassed / ( timeCap ) ) );
            }
            if(chSca)
            {
                doorObj.localScale = Vector3.Lerp( stSca, enSca, doorCurve.Evaluate( timePassed / ( timeCap ) ) );
            }
        }
        doorObj.position = enPos;
        doorObj.rotation = enRot;
        doorObj.localScale = enSca;
        state = (open) ? State.Open : State.Close;
        if(open && OnOpenEnd != null)
            OnOpenEnd();
        if(!open && OnCloseEnd != null)
            OnCloseEnd();
    }

    /// <summary>
    /// Projects value onto the line a→b and returns its unclamped fraction along it, or 0 when a
    /// equals b. Example: a=(0,0,0), b=(2,0,0), value=(1,5,0) gives 2/4 = 0.5.
    /// </summary>
    float InverseLerp( Vector3 a, Vector3 b, Vector3 value)
     {
         b.x -= a.x;
         b.y -= a.y;
         b.z -= a.z;
         value.x -= a.x;
         value.y -= a.y;
         value.z -= a.z;
         float sqrLength = b.x * b.x + b.y * b.y + b.z * b.z;
         return sqrLength == 0f ? 0 :
                     ((value.x * b.x + value.y * b.y + value.z * b.z) / sqrLength);
     }

    enum State
    {
        Close,
        Closing,
        Open,
        Opening
    }
}
