/*
 * Destroys its whole GameObject, children included, as soon as Start runs.
 */
using UnityEngine;

public class ScriptForIOSBuild : MonoBehaviour
{
    public GameObject[] Objects;

    private void Start()
    {
        Destroy(gameObject);
    }
}
