/*
 * Fires short volleys at What. After a random pause of 1 to 2 seconds it queues 1 or 2 shots. Each
 * shot plays the clip, restarts the particles and reports a visual hit at the target, spaced by
 * the particle duration. Timers count down with TmngrScr.TimeDeltaTime.
 */
using UnityEngine;

public class PoliceShootFunnyN : MonoBehaviour {

    public Transform What;                  // Цель
    public GameObject PiuPiuGO;
    public AudioSource AS;
    public ParticleSystem PS;

    private int i_as;
    private float timerBetween;
    private float timer;
    private int countPiu;

    //**********************************************
    private void OnEnable() {

        // The returned index is kept so OnDisable can unregister the same source.
        i_as = AudioController.RegisterSource(AS, false);
        timer = Random.Range(1f, 2f);
    }

    private void OnDisable() {

        AudioController.UnRegisterSource(i_as);
    }


    //**********************************************
    public void PiuPiu() {

    }


    //***********************************************
    private void Update () {
        
        
        if (countPiu > 0) {

            if (timerBetween <= 0) {

                countPiu -= 1;

                AS.PlayOneShot(AS.clip, 1.0f);

                QuestTutorP1.I.SetVisualHit(What.position);

                PS.Stop();
                PS.Play(true);

                // The next shot waits for the particle burst to finish plus a small random extra.
                timerBetween = PS.duration + Random.Range(0.05f, 0.01f);

            } else
                timerBetween -= TmngrScr.TimeDeltaTime;

        } else {

            if (timer <= 0) {

                timer = Random.Range(1f, 2f);
                // Integer Random.Range excludes its maximum, so a volley has 1 or 2 shots.
                countPiu = Random.Range(1, 3);

            } else
                timer -= TmngrScr.TimeDeltaTime;

        }
    }
}
