/*
 * Base for trigger zones that track one qualifying object at a time. The Conditions predicate
 * decides which colliders count. EnterToTrigger and ExitFromTrigger are the hooks that subclasses
 * override. Each frame, Update treats a tracked object that was destroyed or deactivated as having
 * left the zone, because Unity sends no exit message in that case.
 */
using System;
using UnityEngine;

public abstract class TriggerElement : MonoBehaviour
{
    protected enum TriggerZoneState : int
    {
        Exit,
        Enter
    }

    /// <summary>
    /// Must be assigned by a subclass. While it is null, entries are logged and ignored.
    /// </summary>
    protected Predicate<GameObject> Conditions;
    protected TriggerZoneState state;
    private GameObject triggerObject;

    private void Update()
    {
        // This returns unless the zone is occupied and its object is now null (destroyed) or
        // inactive.
        if (state != TriggerZoneState.Enter || triggerObject != null &&
            triggerObject.activeSelf)
            return;

        state = TriggerZoneState.Exit;
        triggerObject = null;
        ExitFromTrigger();
    }

    // A zone switched off gets no OnTriggerExit, so it starts empty again for its next use.
    private void OnDisable()
    {
        state = TriggerZoneState.Exit;
        triggerObject = null;
    }

    protected void OnTriggerEnter(Collider other)
    {
        if (Conditions == null)
        {
            EditorDebugError.ObjectIsNull(GetType(), "Conditions is null");
            return;
        }

        // While the zone is occupied, any other object that enters is ignored.
        if (state != TriggerZoneState.Exit || !Conditions(other.gameObject))
            return;

        state = TriggerZoneState.Enter;
        triggerObject = other.gameObject;
        EnterToTrigger(triggerObject);
    }

    private void OnTriggerExit(Collider other)
    {
        OnExit(other.gameObject);
    }

    private void OnExit(GameObject go)
    {
        if (Conditions == null)
        {
            EditorDebugError.ObjectIsNull(GetType(), "Conditions is null");
            return;
        }

        // Only the object that entered ends the Enter state.
        if (state != TriggerZoneState.Enter || go != triggerObject)
            return;

        state = TriggerZoneState.Exit;
        triggerObject = null;
        ExitFromTrigger();
    }

    protected virtual void EnterToTrigger(GameObject sender)
    {
    }

    protected virtual void ExitFromTrigger()
    {
    }
}
