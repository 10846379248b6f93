/*
 * Loading spinner that is shown or hidden through GoLoading. It turns 180 degrees per second in
 * unscaled time, so it keeps spinning while timeScale is zero.
 */
using UnityEngine;

public class LoadPrgrsN : MonoBehaviour {

    private bool	goLoading;


    public bool GoLoading
    {
        set
        {
            goLoading = value;
            gameObject.SetActive(goLoading);
        }
    }

	void	Update () {
        transform.Rotate(0, 0, 180 * Time.unscaledDeltaTime);
	}
}
