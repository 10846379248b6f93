/*
 * Plays a cutscene when an object tagged Player enters this object's trigger. The third-person
 * camera is swapped for a cutscene camera, four characters are placed, and a short scripted fight
 * plays. Steps are chained through IACC arrival events, each handler swapping itself for the next.
 * Meanwhile Update eases the cutscene camera toward whatever camPosCurrent points at. Five seconds
 * after the last dialog it returns control to the player, enables CoverCombat2, switches cameras
 * back and deactivates this object.
 */
using UnityEngine;

public class CtSc_2 : MonoBehaviour
{
    public Transform zedLeg;
    public Transform[] Positions;
    public Transform[] CamPositions;
    public ImprovedAICharacterControl[] IACC;
    public AudioSource[] AS;
    public AnimatorOverrideController sitController;
    public RuntimeAnimatorController sitController2;
    public AudioClip[] RussianAC, EnglishAC;
    
    public GameObject TPCam;
    public GameObject CutSceneCam;
    public GameObject[] GameObjectForActiveBetweenParts; // Ставить все тутоработы
    
    private UnityEngine.Transform camPosCurrent;
    /// <summary>
    /// Fraction of the remaining gap closed each frame. At 0.042, about (1 − 0.042)^60 ≈ 7.6% of
    /// the gap remains after 60 frames, so the easing depends on frame rate. _Act3 raises it to
    /// 0.15.
    /// </summary>
    private float camspeed = 0.042f;

    bool started;
    
    private UnityEngine.Transform cutSceneCamTrans;

    public GameObject CoverCombat2;

	// Use this for initialization
	void Start () {
	    // cutSceneCamTrans is cached here, so Setup needs Start to have run before the trigger
	    // fires.
	    cutSceneCamTrans = CutSceneCam.transform;
	}

    private void Update() {
        // started is set only in Setup, after camPosCurrent has a value. The inequality checks
        // skip the Lerp once the camera matches exactly.
        if (started) {
            if (cutSceneCamTrans.position != camPosCurrent.position) {
                cutSceneCamTrans.position = Vector3.Lerp(cutSceneCamTrans.position, camPosCurrent.position, camspeed);
            }

            if (cutSceneCamTrans.rotation != camPosCurrent.rotation) {
                cutSceneCamTrans.rotation = Quaternion.Lerp(cutSceneCamTrans.rotation, camPosCurrent.rotation, camspeed);
            }
        }
    }

    void StartPart1() {
        Setup();

        StartCoroutine(DelayedStart());
    }

    void Setup()
    {
        IACC[0].Character.TF.position = Positions[0].position;
        // Warp moves the NavMeshAgent along with the transform; setting the position alone can be
        // overridden by the agent.
        IACC[0].Agent.Warp(Positions[0].position);

        IACC[1].Character.TF.position = Positions[1].position;

        IACC[2].Character.TF.position = Positions[2].position;
        IACC[2].Character.TF.rotation = Positions[2].rotation;

        IACC[3].Character.TF.position = Positions[7].position;
        IACC[3].Character.TF.rotation = Positions[7].rotation;

        cutSceneCamTrans.position = CamPositions[0].position;
        cutSceneCamTrans.rotation = CamPositions[0].rotation;
        camPosCurrent = CamPositions[0];

        PlCtrl.I.SetAIControl();
        IACC[1].enabled = true;

        TPCam.SetActive(false);
        CutSceneCam.SetActive(true);

        started = true;
    }

    void Act1() {
        StartCoroutine(_Act1());
    }

    void Act2() {
        StartCoroutine(_Act2());
    }

    void Act3() {
        StartCoroutine(_Act3());
    }

    System.Collections.IEnumerator DelayedStart()
    {
        yield return new WaitForSeconds(0.3f);

        IACC[0].SetTarget(Positions[0]);

        IACC[1].gameObject.SetActive(true);
        IACC[1].SetTarget(Positions[3]);
        camPosCurrent = CamPositions[1];
        // Subscribed after the new target is set; Act1 hands over to _Act1.
        IACC[1].WasReachedTarget += Act1;
    }

    System.Collections.IEnumerator _Act1()
    {
        // StartCoroutine runs this body up to its first yield at once, so the swap from Act1 to
        // Act2 happens inside the arrival callback.
        IACC[1].WasReachedTarget -= Act1;
        IACC[1].WasReachedTarget += Act2;
        IACC[1].SetTarget(Positions[4]);
        IACC[2].LookAtTarget(IACC[1].transform);
        IACC[3].LookAtTarget(IACC[1].transform);

        PlayDialogAndSubtitles(5, 1);
        yield return new WaitForSeconds(0.2f);
        IACC[2].GetComponent<CutScene_EnemySimpleFire>().StartFiring();
        IACC[3].GetComponent<CutScene_EnemySimpleFire>().StartFiring();
    }
    
    System.Collections.IEnumerator _Act2()
    {
        IACC[1].WasReachedTarget -= Act2;

        IACC[1].LookAtTarget(IACC[2].transform);

        yield return new WaitForSeconds(0.2f);

        // Deals 1 damage at zedLeg's position, then triggers the fall animation.
        IACC[1].GetComponent<HealScr>().TakeDamage(1,false, zedLeg.position, null);
        IACC[1].GetComponent<Animator>().SetTrigger(AnimatorHashes.t_FallGround);
        yield return new WaitForSeconds(0.5f);

        IACC[0].SetTarget(Positions[5]);
        IACC[2].LookAtTarget(IACC[0].transform);

        IACC[0].WasReachedTarget += Act3;

        camPosCurrent = CamPositions[2];
    }

    System.Collections.IEnumerator _Act3()
    {
        IACC[0].WasReachedTarget -= Act3;

        IACC[3].LookAtTarget(IACC[1].transform);

        IACC[1].enabled = false;
        Animator anim = IACC[1].GetComponent<Animator>();
        // Swapping to sitController2 with speed 0 freezes the animator. With the AI component and
        // collider off and the body kinematic, IACC[1] stays posed at Positions[6].
        anim.runtimeAnimatorController = sitController2;
        anim.speed = 0f;
        anim.SetBool("Sit", true);

        IACC[1].transform.position = Positions[6].position;
        IACC[1].transform.rotation = Positions[6].rotation;
        IACC[1].Character.RB.isKinematic = true;
        IACC[1].Character.CLD.enabled = false;

        GameObject Pool = BullHitCtrlPool.I.GetBloodObjectFromPool();
        // Blood effect 0.01 units above Positions[6], restarted by Stop then Play.
        Pool.transform.position = Positions[6].position + Positions[6].up * 0.01f;
        Pool.SetActive(true);
        Pool.GetComponent<ParticleSystem>().Stop();
        Pool.GetComponent<ParticleSystem>().Play();

        // A faster ease for the last camera move, about 15% of the gap per frame.
        camspeed = 0.15f;
        camPosCurrent = CamPositions[3];

        yield return new WaitForSeconds(0.5f);

        PlayDialogAndSubtitles(6, 1);
        StartCoroutine(DelayedEnd());
    }

    System.Collections.IEnumerator DelayedEnd()
    {
        IACC[2].LookAtTarget(IACC[1].transform);

        yield return new WaitForSeconds(5f);

        // TPCam is placed at Positions[5], the point IACC[0] was sent to in _Act2.
        TPCam.transform.position = Positions[5].position;
        TPCam.transform.rotation = Positions[5].rotation;
        PlCtrl.I.SetUserControl();
        FreeLookCam.I.LookAtDirection = TransEx.V3Left;
        FreeLookCam.I.SetMode(CameraState.FixedDirection);
        CoverCombat2.SetActive(true);

        CutSceneCam.SetActive(false);
        TPCam.SetActive(true);

        gameObject.SetActive(false);
    }

    public void PlayDialogAndSubtitles(int n, int k) {
        QuestMsgN.PlayDialog(0, n);
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player")) {
            TPCam.SetActive(false);
            CutSceneCam.SetActive(true);
            StartPart1();
            // Disabling the trigger collider lets the cutscene start only once.
            GetComponent<BoxCollider>().enabled = false;
        }
    }
    
}
