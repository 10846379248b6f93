/*
 * MonoBehaviour whose only member is an empty Awake.
 */
using UnityEngine;

public class DatCommCtrl : MonoBehaviour {
  private void Awake()
  {

  }
}
