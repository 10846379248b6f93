using UnityEngine;

// очень не универсальный аниматор, но ок
// работает по принципу, аниматор включен, и дальше все его дерганя это просто смена в нем параметров
// поскольку многих параметров нет, то это должно быть достаточно безопасно, но надо будет следить за самим аниматором

public class EnemyHallwayAnimator : MonoBehaviour
{
    public Animator anim;

    void Awake ()
    {
        anim = GetComponent<Animator>();
    }

    void OnEnable ()
    {
        if (!anim)
            anim = GetComponent<Animator>();
    }
    
    // выхожу из укрытия
    public bool PopOut ()
    {
        // The Animator is looked up again on each call, so enemies whose Animator is added or
        // enabled later still work.
        if (!anim)
            anim = GetComponent<Animator>();

        if (anim)
        {
            // b_Fire true is what leans the enemy out; the cover booleans are left as they were,
            // so ReturnShootingMode still reports the side.
            anim.SetBool (AnimatorHashes.b_Fire, true);
            return true;
        }

        return false;
    }

    // возвращаюсь в укрытие и выставляю состояние по типу укрытия
    public bool PopBack (CoverType coverType)
    {
        if (!anim)
            anim = GetComponent<Animator>();

        if (anim)
        {
            anim.SetBool(AnimatorHashes.b_Fire, false);

            // TALL_B and any other type only clear b_Fire and set no cover flag, so the enemy
            // stands in the open.
            switch(coverType)
            {
                case CoverType.TALL_L:
                    anim.SetBool(AnimatorHashes.b_CoverL, true);
                    break;

                case CoverType.TALL_R:
                    anim.SetBool(AnimatorHashes.b_CoverR, true);
                    break;

                case CoverType.LOW:
                    anim.SetBool(AnimatorHashes.b_Crouch, true);
                    break;
            }
        }
        
        // This always returns false, even after the animator was updated, so callers that store
        // the result will always see the enemy as out of cover.
        return false;
    }

    public void ReloadAnimation(bool isReload)
    {
        if (anim)
            anim.SetBool(AnimatorHashes.b_Reload, isReload);
    }

    public void DeathAnimation()
    {
        // isInitialized is checked because the trigger can only be set on an Animator that has a
        // controller bound and running.
        if (anim && anim.isInitialized)
        {
            anim.SetTrigger(AnimatorHashes.t_FallGround);
            anim.SetBool(AnimatorHashes.b_Crouch, false);
        }
    }

    public int ReturnShootingMode()
    {
        // The mode is 1 for left cover, 2 for right cover, and 0 otherwise; GunFireReworkN uses
        // the same numbering for muzzle positions.
        return !anim ? 0 : anim.GetBool(AnimatorHashes.b_CoverL) ? 1 : anim.GetBool(AnimatorHashes.b_CoverR) ? 2 : 0;
    }
}
