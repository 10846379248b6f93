/*
 * Shows at most one of three result panels and hides it again after five seconds. When a panel
 * reports it became active, the other panels are hidden and a shared timer is set that ends in
 * Deactive.
 */
using UnityEngine;

public class CtrlQuestUIn : MonoBehaviour
{
    public UIMissionCompletedInfo Completed;
    public UIMissionFailedInfo Failed;
    public UIMissionCanceledInfo Canceled;

    private IPanelElementUI[] elements;
    /// <summary>
    /// Handle of the hide timer, NULL_ID when none is running; it is passed back to UpdateTimer and
    /// StopTimer and replaced by their result.
    /// </summary>
    private int itID = TimCtrlN.NULL_ID;

    public void Deactive()
    {
        if (itID != TimCtrlN.NULL_ID)
        {
            itID = TimCtrlN.Instance.StopTimer(itID);
        }

        for (int i = 0; i < elements.Length; i++)
        {
            elements[i].Active(false);
        }
    }

    void Awake()
    {
        elements = new IPanelElementUI[] { Completed, Failed, Canceled };
        for (int i = 0; i < elements.Length; i++)
        {
            // IDs match array positions 0 to 2, which OnActivity compares to tell the reporting
            // panel from the others.
            elements[i].ID = i;
        }

        Completed.Active(false);
        Failed.Active(false);
        Canceled.Active(false);
    }

    void OnEnable()
    {
        Completed.OnActive += OnActivity;
        Failed.OnActive += OnActivity;
        Canceled.OnActive += OnActivity;
    }

    void OnDisable()
    {
        Completed.OnActive -= OnActivity;
        Failed.OnActive -= OnActivity;
        Canceled.OnActive -= OnActivity;
    }

    private void OnActivity(int id, bool status)
    {
        if (!status) return;


        foreach (IPanelElementUI element in elements)
        {
            if (element.ID == id) continue;
            element.Active(false);
        }

        itID = TimCtrlN.Instance.UpdateTimer(itID, 5.0f, Deactive, true, false);
    }
}
