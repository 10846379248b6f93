/*
 * Attaches a component whose Start and FixedUpdate hooks run no code.
 */
using UnityEngine;

public class FontaneForceScrN : MonoBehaviour
{
    void Start()
    {
       
    }

    void FixedUpdate()
    {
   
    }
}
