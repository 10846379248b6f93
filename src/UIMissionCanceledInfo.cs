/*
 * Shows the mission-cancelled panel through the base Active, which raises OnActive once.
 */
using UnityEngine;
using UnityEngine.UI;

public sealed class UIMissionCanceledInfo: IPanelElementUI
{
    public void Set()
    {
        this.Active(true);
    }
}
