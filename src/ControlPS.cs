/*
 * Plays a particle effect when its object is enabled and deactivates the object once the longest
 * duration among its own and its direct children's particle systems has passed, counted in fixed
 * steps.
 */
using UnityEngine;

public class ControlPS : MonoBehaviour
{
    public ParticleSystem PS;

    int tempInt;

    float timeLifePS;
    float tempTLPS;
    float timeLifeAS;
    float tempTLAS;
    float fixTime;

    bool isStopPS;

    GameObject thisGO;

    void Awake()
    {
        if (PS == null)
        {
            PS = GetComponent<ParticleSystem>();
        }

        if (PS != null)
        {
            timeLifePS = PS.duration;
        }
        else
        {
            timeLifePS = 0;
        }

        if(thisGO == null)
        {
            thisGO = this.gameObject;
        }

        if (transform.childCount != 0)
        {
            ParticleSystem tmpPS;
            Transform tr = transform;
            for (int i = 0; i < tr.childCount; ++i)
            {
                tmpPS = tr.GetChild(i).GetComponent<ParticleSystem>();
                // Only direct children count; e.g. its own 1.5 s and a child's 2 s give timeLifePS
                // 2.
                if (tmpPS != null && tmpPS.duration > timeLifePS)
                {
                    timeLifePS = tmpPS.duration;
                }
            }
        }

        fixTime = Time.fixedDeltaTime;
    }

    public void Active()
    {
        if(thisGO == null)
            gameObject.SetActive(true);
        else
            thisGO.SetActive(true);
    }

    void OnEnable()
    {
        tempTLPS = 0;
        isStopPS = false;

        if (PS != null)
        {
            PS.Play();
        }
    }

    void FixedUpdate()
    {
        // With no PS the flag is never set and the object stays active; with fixedDeltaTime at
        // 0.02, a 2 s life takes about 100 steps.
        if (!isStopPS && PS != null)
        {
            if (tempTLPS < timeLifePS)
            {
                tempTLPS += fixTime;
            }
            else if (!isStopPS)
            {
                isStopPS = true;
            }
        }
    }

    void Update()
    {
        // The flag set in FixedUpdate is acted on here; the next activation runs OnEnable, which
        // resets the timer and replays the effect.
        if (isStopPS)
        {
            gameObject.SetActive(false);
        }
    }
}
