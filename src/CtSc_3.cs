/*
 * Plays a scripted scene with its own camera and figures. StartCS hides playerGO, shows jakeCS and
 * bagCS at playerPos1 under mCam, and resets Zed. After BlackColScr.Hide(2f) and a 2 s wait, it
 * plays dialog 7 and the bag-drop animations. StartPt2 and EndCutscene are public steps.
 * EndCutscene sends Zed to ZedPos2 and parents both figures to Car. Zed's arrival hides it after 1
 * s, then runs the screen Show and the car drive together; OnEnd fires after the 1 s Show.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class CtSc_3 : MonoBehaviour
{

    public Transform camPos1, camPos2,camPos3;
    public Transform mCam;
    public Transform TPCam;
    public Transform playerPos1;
    public Transform playerPos2;

    public Animator JakeAnim;
    public Animator BagAnim;
    public GameObject jakeCS;
    public GameObject bagCS;
    public GameObject playerGO;

    public ImprovedAICharacterControl Zed;
    public RuntimeAnimatorController Anim;
    public Transform ZedPos;
    public Transform ZedPos2;
    public Transform LookAtZed;

    public Transform Car;
    public Transform CarPos;
    public float speedCar = 5f;

    public event UnityAction OnEnd;


    public float MultiTime = 0.6f;

    /// <summary>
    /// mCam and both figures stay hidden until StartCS.
    /// </summary>
    void Start()
    {
        mCam.gameObject.SetActive(false);
        jakeCS.SetActive(false);
        bagCS.SetActive(false);
    }


    public void StartCS()
    {
        StartCoroutine(WaitBlackScreen());
    }

    IEnumerator WaitBlackScreen()
    {
        // StartCS2 runs synchronously before the first yield, so the scene is set before Hide
        // starts. The 2 s wait matches Hide's duration.
        StartCS2();
        BlackColScr.Instance.Hide(2f);

        yield return new WaitForSeconds(2f);

        StartCS3();
    }

    void StartCS2()
    {
        playerGO.SetActive(false);
        jakeCS.transform.position = playerPos1.position;
        jakeCS.transform.rotation = playerPos1.rotation;
        bagCS.transform.position = playerPos1.position;
        bagCS.transform.rotation = playerPos1.rotation;

        mCam.position = camPos1.position;
        mCam.rotation = camPos1.rotation;

        jakeCS.SetActive(true);
        bagCS.SetActive(true);
        TPCam.gameObject.SetActive(false);
        mCam.gameObject.SetActive(true);

        // Re-enables and resets Zed. It is warped onto the NavMesh at ZedPos and given the Anim
        // controller at speed 1, with physics and collider back on. It is then stopped and turned
        // to face LookAtZed.
        Zed.enabled = true;
        Zed.Character.TF.position = ZedPos.position;
        Zed.Agent.Warp(ZedPos.position);
        Zed.Character.Anim.runtimeAnimatorController = Anim;
        Zed.Character.Anim.speed = 1f;
        Zed.Character.RB.isKinematic = false;
        Zed.Character.CLD.enabled = true;
        Zed.Stop();
        Zed.LookAtTarget(LookAtZed);
    }

    void StartCS3()
    {
        QuestMsgN.PlayDialog(0, 7);
        JakeAnim.SetTrigger("DropBag");
        BagAnim.SetBool("DropBag", true);
    }


    public void StartPt2()
    {
        jakeCS.transform.position = playerPos2.position;
        jakeCS.transform.rotation = playerPos2.rotation;

        mCam.position = camPos2.position;
        mCam.rotation = camPos2.rotation;

        JakeAnim.SetBool("JumpPickup", true);
    }

    public void EndCutscene()
    {
        Zed.SetTarget(ZedPos2);
        // The path is computed and assigned explicitly after SetTarget, replacing whatever path
        // the agent held.
        NavMeshPath np = new NavMeshPath();
        Zed.Agent.CalculatePath(ZedPos2.position, np);
        Zed.Agent.path = np;

        mCam.position = camPos3.position;
        mCam.rotation = camPos3.rotation;

        Zed.WasReachedTarget += Part3;
        // Parenting to Car makes both figures ride along when CarMove translates it.
        jakeCS.transform.SetParent(Car);
        bagCS.transform.SetParent(Car);
    }

    void Part3()
    {
        Zed.WasReachedTarget -= Part3;
        StartCoroutine(WaitZed());
    }

    IEnumerator WaitZed()
    {
        yield return new WaitForSeconds(1f);
        Zed.Character.GO.SetActive(false);

        StartCoroutine(WaitBlackScreen2(1f));
        StartCoroutine(CarMove());
    }

    public IEnumerator CarMove()
    {
        yield return new WaitForSeconds(1f);
        YieldInstruction yi = new WaitForEndOfFrame();
        // dir is fixed once. The loop runs while CarPos lies ahead of Car's forward axis (dot > 0)
        // and stops once the car passes it. At speedCar 5 the car moves 5 units per second of
        // TmngrScr.TimeDeltaTime. If the car does not face CarPos at the start, it does not move.
        Vector3 dir = (CarPos.position - Car.position).normalized;

        while(Vector3.Dot(Car.forward, (CarPos.position-Car.position).normalized)>0)
        {
            Car.Translate(dir*speedCar*TmngrScr.TimeDeltaTime,Space.World);
            yield return yi;
        }

    }


    IEnumerator WaitBlackScreen2(float time)
    {
        BlackColScr.Instance.Show(time);

        yield return new WaitForSeconds(time);

        // Fires 1 s after Show starts, the same moment CarMove's own 1 s delay ends.
        if (OnEnd != null) OnEnd();
    }

}
