/*
 * Makes a cutscene enemy shoot. StartFiring sets the animator's fire flag. FireCycle fires with 1
 * for CoverL, 2 for CoverR and 0 otherwise; CoverL wins when both are set.
 */
using UnityEngine;

public class CutScene_EnemySimpleFire : MonoBehaviour
{
    private Animator anim;
    public GunfireScrN weapon;
    private bool fire = false;

    void Start ()
	{
	    anim = GetComponent<Animator>();
        if(!weapon.gameObject.activeSelf) weapon.gameObject.SetActive(true);
	}

    public void FireCycle()
    {
        if (anim.GetBool("CoverL"))
        {
            weapon.FireShot(1);
        }
        else if (anim.GetBool("CoverR"))
        {
            weapon.FireShot(2);
        }
        else
        {
            weapon.FireShot(0);
        }
    }

    public void StartFiring()
    {
        anim.SetBool("fire", true);
    }
}
