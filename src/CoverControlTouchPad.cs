/*
 * Subclasses TouchPad without adding behavior, giving cover combat its own touch-pad type.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CoverControlTouchPad : TouchPad {
	public CoverControlTouchPad() {}
}
