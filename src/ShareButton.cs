/*
 * Hides its own GameObject as soon as it awakes, so the button never appears.
 */
using UnityEngine;

public class ShareButton : MonoBehaviour {

	void Awake () {
        gameObject.SetActive(false);
    }

    public void DoAction()
    {
    }
}
