/*
 * A MonoBehaviour whose Start and Update bodies are empty, so it adds no behaviour.
 */
using UnityEngine;

public class EscCatcherGame : MonoBehaviour
{
	private void Start() {
	
	}
	
	private void Update() {
	
	}
}
