/*
 * Plays the intro cutscene in two parts as a chain of callbacks. Each step subscribes the next
 * handler to one of three events: an IACC entry's WasReachedTarget,
 * DialogViewer.I.OnDialogWasShown, or TH.OnLooktutorialComplete. Each handler removes itself
 * before starting the next coroutine, so it runs once. Part 1 stages an explosion, a knocked-over
 * camera and a noise fade, then hands control back and raises EndPart1. Part 2 resumes on
 * OnLooktutorialComplete, plays two shootings, then restores user control, deactivates this object
 * and raises EndCutScene. IACC needs at least four entries and Positions at least eight.
 */
using UnityEngine;
using UnityEngine.Events;

public class CtSc_1 : MonoBehaviour {
    /// <summary>
    /// Raised from Misc as part 1 starts, before any character has been given a target.
    /// </summary>
    public event UnityAction StartCutScene;
    public event UnityAction EndPart1;
    public event UnityAction EndCutScene;
    public GameObject Boom;
    public Rigidbody RigCamera;
    public Transform Cam;
    public Transform[] Positions;
    public Signaling[] Signals;
    public TV_NOISE TvNoise;
    public SpriteRenderer SpriteForNotSupport;
    public ImprovedAICharacterControl[] IACC;
    public ParticleSystem PS;
    public ParticleSystem PS2;
    public ParticleSystem[] MiscPS;
    public AudioClip ShootM4;
    public CameraFilterPack_TV_80 TV80;
    public AudioSource Sirena;
    public GameObject Cracks;
    public TutHandlerScr TH;
    public GameObject[] GameObjectForActiveBetweenParts;
    public GameObject SkipButton;
    public GameObject Rec;
    public GameObject Blocker;
    public AudioSource BoomAS;

    private void Awake() {
        TvNoise.NotSupport += NotSupportTvNoise;
    }

    /// <summary>
    /// Runs when TV_NOISE raises NotSupport: it shows the sprite instead, and Act1_5 then fades
    /// that sprite rather than ramping the noise value.
    /// </summary>
    void NotSupportTvNoise() {
        // The handler detaches itself, so the sprite is switched on at most once per subscription
        // made in Awake.
        TvNoise.NotSupport -= NotSupportTvNoise;
        SpriteForNotSupport.enabled = true;
    }

    /// <summary>
    /// Shared setup for part 1. It hides IACC[1] to IACC[3] (the loop runs i = 1, 2, 3) and every
    /// object in GameObjectForActiveBetweenParts, which Act1 and Action3 turn back on later. It
    /// then points PlScrN.CurrentObjectPlayerControl at Cam.
    /// </summary>
    void Misc() {
        // Выключается Cop 2,3 и Zed 
        for(int i=1; i<4; i++) {
            IACC[i].gameObject.SetActive(false);
        }

        for(int i = 0; i < GameObjectForActiveBetweenParts.Length; i++) {
            GameObjectForActiveBetweenParts[i].SetActive(false);
        }

        AudioController.RegisterSource(BoomAS, false);

        // Вызывается событие начала катсцены, напр. блок АР объектов,спавнеров, скрипта подсчета целей
        if(StartCutScene != null) StartCutScene();

        PlScrN.CurrentObjectPlayerControl = Cam;
    }

    void StartPart1() {
        // StartPart2 removes itself on its first call, so part 2 starts once however often this
        // event is raised.
        TH.OnLooktutorialComplete += StartPart2;
        Misc();

        // Action2 is attached while IACC[1] is still hidden. When Act1 later sends it to
        // Positions[1], both Action2 and Action1_5 are subscribed to that same arrival event.
        IACC[1].WasReachedTarget += Action2;
        IACC[0].SetTarget(Positions[0]);
        IACC[0].WasReachedTarget += Action1;
    }

    void StartPart2() {
        TH.OnLooktutorialComplete -= StartPart2;

        Cam.gameObject.SetActive(true);
        for (int i = 0; i < GameObjectForActiveBetweenParts.Length; i++) {
            GameObjectForActiveBetweenParts[i].SetActive(false);
        }

        TH.enabled = false;
        StartCoroutine("Act2");
    }

    void Start()
    {

        Advertising.AdCernel.HideAd();
        BeginCutScene();
    }

    public void BeginCutScene() {
        StartPart1();
    }

    void Action1()
    {
        IACC[0].WasReachedTarget -= Action1;
        // The coroutine is started by its name string, so renaming Act1 without this literal
        // breaks the chain only at runtime.
        StartCoroutine("Act1");
    }

    void Action1_5()
    {
        IACC[1].WasReachedTarget -= Action1_5;
        StartCoroutine("Act1_5");
    }

    void Action2()
    {
        IACC[1].WasReachedTarget -= Action2;
        IACC[1].LookAtTarget(Positions[3]);
    }

    /// <summary>
    /// Ends part 1. It re-enables the between-parts objects and TH, turns off Rec and Cam, returns
    /// control to PlScrN.Info.TF and raises EndPart1. The chain then waits for StartPart2.
    /// </summary>
    void Action3()
    {
        DialogViewer.I.OnDialogWasShown -= Action3;

        for (int i = 0; i < GameObjectForActiveBetweenParts.Length; i++) {
            GameObjectForActiveBetweenParts[i].SetActive(true);
        }

        //Определяем переход между частями 1 и 2
        TH.enabled = true;
        Rec.SetActive(false);
        Cam.gameObject.SetActive(false);
        PlScrN.CurrentObjectPlayerControl = PlScrN.Info.TF;

        if(EndPart1 != null) EndPart1();
    }

    void Action4()
    {
        IACC[0].WasReachedTarget -= Action4;
        StartCoroutine("Act3");
    }

    void Action5()
    {
        // Also called directly from Act3, where nothing was subscribed. Removing a handler that is
        // not attached is a no-op in C#.
        DialogViewer.I.OnDialogWasShown -= Action5;
        StartCoroutine("Act4");
    }

    void Action6()
    {
        DialogViewer.I.OnDialogWasShown -= Action6;
        StartCoroutine("Act5");
    }

    void Action7()
    {
        DialogViewer.I.OnDialogWasShown -= Action7;
        IACC[2].WasReachedTarget += ActionEnd;
        IACC[2].Character.AI.TypeMove = MovementType.Run;
        IACC[2].SetTarget(Positions[7]);
    }

    /// <summary>
    /// The last step of part 2. Deactivating this GameObject stops any coroutine still running on
    /// it. EndCutScene is still raised afterwards, because invoking a C# event does not depend on
    /// the object being active.
    /// </summary>
    void ActionEnd()
    {
        IACC[2].WasReachedTarget -= ActionEnd;


        for (int i = 0; i < GameObjectForActiveBetweenParts.Length; i++) {
            GameObjectForActiveBetweenParts[i].SetActive(true);
        }

        // Возвращение контроля игроку, перевод камеры на игрока, включение блок коллайдера около окна,
        // выключение этого объекта, сообщение, что катсцена закончилась
        TH.enabled = true;
        Cam.gameObject.SetActive(false);
        PlScrN.CurrentObjectPlayerControl = PlScrN.Info.TF;
        PlCtrl.I.SetUserControl();
        Blocker.GetComponent<BoxCollider>().enabled = true;
        gameObject.SetActive(false);
        if(EndCutScene != null) EndCutScene();
    }

    System.Collections.IEnumerator Act1()
    {
        // Timeline after IACC[0] reaches Positions[0]: Boom at 1.0 s, camera physics at 1.2 s,
        // noise at 1.4 s.
        yield return new WaitForSeconds(1f);

        Boom.SetActive(true);

        yield return new WaitForSeconds(0.2f);

        RigCamera.isKinematic = false;
        RigCamera.useGravity = true;

        // Uses the default Force mode with (0.5, 0, -1) * 50 = (25, 0, -50) in the camera's local
        // axes, pushing it back and slightly right while gravity pulls it down.
        RigCamera.AddRelativeForce(new Vector3(0.5f, 0f, -1f) * 50);

        yield return new WaitForSeconds(0.2f);
        TvNoise.enabled = true;

        for(int i = 1; i < 4; i++)
        {
            // Brings back the three characters hidden in Misc.
            IACC[i].gameObject.SetActive(true);
        }

        IACC[1].SetTarget(Positions[1]);
        IACC[1].WasReachedTarget += Action1_5;
    }

    System.Collections.IEnumerator Act1_5()
    {
        IACC[1].LookAtTarget(Positions[3]);

        // Freezes the camera body again, with Sleep to stop residual motion. It then snaps the
        // camera to Positions[2], overriding wherever physics left it.
        RigCamera.isKinematic = true;
        RigCamera.useGravity = false;
        RigCamera.Sleep();
        Cam.position = Positions[2].position;
        Cam.rotation = Positions[2].rotation;

        AudioController.RegisterSource(Sirena, false);
        Sirena.enabled = true;

        Cracks.SetActive(true);

        for(int i = 0; i < MiscPS.Length; i++)
        {
            MiscPS[i].Play();
        }

        for(int i = 0; i < Signals.Length; i++)
        {
            Signals[i].enabled = true;
        }

        if (TvNoise.enabled) {
            // The static ChangeValue rises 100 per second until it reaches 255; a ramp from 0
            // takes about 2.55 s. It is then pinned at 256.
            while (TV_NOISE.ChangeValue < 255f) {
                TV_NOISE.ChangeValue += Time.deltaTime * 100f;
                yield return new WaitForEndOfFrame();
            }

            TV_NOISE.ChangeValue = 256f;
        }
        else {
            Color tmpColor = SpriteForNotSupport.color;

            // Alpha drops by 100/256 ≈ 0.39 per second, so a fully opaque sprite fades in about
            // 2.56 s, close to the noise ramp. The sprite is then disabled.
            while (tmpColor.a > 0)
            {
                tmpColor.a -= Time.deltaTime * 100f / 256f;
                SpriteForNotSupport.color = tmpColor;
                yield return new WaitForEndOfFrame();
            }

            SpriteForNotSupport.enabled = false;
        }

        // Dialog 0 plays, and Action3 ends part 1 when DialogViewer next reports a dialog shown.
        Misc2(0, 0);
        DialogViewer.I.OnDialogWasShown += Action3;
    }

    System.Collections.IEnumerator Act2()
    {
        // Part 2 opens with the player under AI control, the camera at Positions[6] and both TV
        // effects off.
        PlCtrl.I.SetAIControl();
        IACC[2].LookAtTarget(Positions[3]);
        IACC[3].LookAtTarget(Positions[3]);

        Cam.position = Positions[6].position;
        Cam.rotation = Positions[6].rotation;

        TvNoise.enabled = false;
        TV80.enabled = false;

        Misc2(1, 1);

        yield return new WaitForSeconds(1.5f);
        IACC[0].Character.AI.TypeMove = MovementType.Run;
        IACC[0].WasReachedTarget += Action4;
        IACC[0].SetTarget(Positions[4]);
    }

    System.Collections.IEnumerator Act3()
    {
        IACC[0].LookAtTarget(IACC[1].transform);

        IACC[0].Character.Anim.SetBool("FireStay", true);

        yield return new WaitForSeconds(0.25f);
        PS.loop = true;
        PS.Play();

        // Three shot sounds 0.1 s apart. The break on i == 2 skips a wait after the last shot, so
        // from FireStay to the fall takes 0.25 + 0.1 + 0.1 + 0.15 = 0.6 s.
        for (int i = 0; i < 3; i++)
        {
            AudioController.PlaySoundAtPosition(ShootM4, IACC[0].Character.TF.position, 1, 1f, -1);

            if (i == 2) break;

            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0.15f);

        IACC[1].Character.Anim.SetTrigger("FallGround");
        // A kinematic body stops the rigidbody reacting to forces while the fall animation plays.
        IACC[1].Character.RB.isKinematic=true;

        // After 1 s, DeathUnit puts a pooled blood effect 0.01 units above IACC[1] along its up
        // axis. Stop then Play restarts the effect's particles.
        StartCoroutine(DeathUnit());

        PS.Stop();

        IACC[3].LookAtTarget(IACC[0].transform);
        // Chains straight into the return fire without waiting for a dialog.
        Action5();
    }

    /// <summary>
    /// Mirrors Act3 with IACC[3] shooting IACC[0]. One second after the fall it lowers the weapon,
    /// plays dialog 2 and waits for it through Action6.
    /// </summary>
    System.Collections.IEnumerator Act4()
    {
        IACC[0].LookAtTarget(IACC[3].transform);
        IACC[3].Character.Anim.SetBool("FireStay", true);

        yield return new WaitForSeconds(0.25f);
        PS2.loop = true;
        PS2.Play();

        for (int i = 0; i < 3; i++)
        {
            AudioController.PlaySoundAtPosition(ShootM4, IACC[3].Character.TF.position, 1, 1f, -1);

            if (i == 2) break;

            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0.15f);

        IACC[0].Character.Anim.SetTrigger("FallGround");
        IACC[0].Character.RB.isKinematic = true;

        StartCoroutine(DeathCop());

        PS.Stop();
        PS2.Stop();

        yield return new WaitForSeconds(1f);
        IACC[3].Character.Anim.SetBool("FireStay", false);
        Misc2(2, 1);
        DialogViewer.I.OnDialogWasShown += Action6;
    }

    System.Collections.IEnumerator Act5()
    {
        IACC[3].Character.AI.TypeMove = MovementType.Run;
        IACC[3].GetComponent<ZtutorScrN>().enabled = true;

        yield return new WaitForSeconds(0.1f);
        // Move is issued 0.1 s after ZtutorScrN is enabled and the run type set; dialog 3 follows
        // 0.5 s later.
        IACC[3].Move();

        yield return new WaitForSeconds(0.5f);
        Misc2(3, 1);
        DialogViewer.I.OnDialogWasShown += Action7;
    }

    /// <summary>
    /// Passes 0 and n to QuestMsgN.PlayDialog.
    /// </summary>
    public void Misc2(int n, int k) {
        QuestMsgN.PlayDialog(0, n);
    }

    System.Collections.IEnumerator Start2()
    {
        yield break;
    }

    System.Collections.IEnumerator DeathUnit() {
        yield return new WaitForSeconds(1f);
        GameObject Pool = BullHitCtrlPool.I.GetBloodObjectFromPool();
        Pool.transform.position = IACC[1].transform.position + IACC[1].transform.up * 0.01f;
        Pool.SetActive(true);
        Pool.GetComponent<ParticleSystem>().Stop();
        Pool.GetComponent<ParticleSystem>().Play();
    }
    /// <summary>
    /// Same timing and placement as DeathUnit, but for IACC[0].
    /// </summary>
    System.Collections.IEnumerator DeathCop() {
        yield return new WaitForSeconds(1f);
        GameObject Pool = BullHitCtrlPool.I.GetBloodObjectFromPool();
        Pool.transform.position = IACC[0].transform.position + IACC[0].transform.up * 0.01f;
        Pool.SetActive(true);
        Pool.GetComponent<ParticleSystem>().Stop();
        Pool.GetComponent<ParticleSystem>().Play();
    }
}
