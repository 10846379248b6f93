using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Buildings the player can enter: each registers its controller under its ObjectType, and an
/// entrance zone opens the controller of its type with the entrance's ID.
/// </summary>
public class CtrlGoToBild : MonoBehaviour {
    public static CtrlGoToBild I;

    private Dictionary<ObjectType, IBuildingInteractive> controllers = new Dictionary<ObjectType, IBuildingInteractive>();

    private void Awake() {
        I = this;
    }

    /// <summary>
    /// A later registration under the same type replaces the earlier one.
    /// </summary>
    public void RegistryController(ObjectType type, IBuildingInteractive controller) {
        controllers[type] = controller;
    }

    /// <summary>
    /// Opens the building registered under type; onEnter runs only when one is registered. A type
    /// with no controller does nothing.
    /// </summary>
    public void EnterToInteractive(ObjectType type, Int32 ID, Action onEnter) {
        IBuildingInteractive controller;
        if (!controllers.TryGetValue(type, out controller)) {
            return;
        }
        if (onEnter != null) {
            onEnter();
        }
        controller.ActiveByID(ID);
    }
}
