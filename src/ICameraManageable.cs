/*
 * Interface for cameras that can be turned on, turned off and shaken.
 */
using UnityEngine;

public interface ICameraManageable
{
	void TurnOn();

	void TurnOff();

	void ShakeIt(float time, float amount = 0.2f);
}
