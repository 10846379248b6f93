/*
 * Component with an empty public FireCycle method that does nothing.
 */
using UnityEngine;

public class ScriptKostilForTutorial : MonoBehaviour {
	public void FireCycle (){
	}
}
