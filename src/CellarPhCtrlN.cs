/*
 * Queues characters who will phone the player and runs the call cycle. The first queued caller
 * rings after a 5 second wait by raising ViewPanel with its name, and later waits are 30 seconds.
 * Answering plays the caller's dialog and drops the caller once DialogViewer reports the dialog
 * shown, while rejecting moves the caller to the back of the queue and restarts the wait. The
 * static RejectCall and AnswerToCall reach this instance through events bound in Awake, and
 * inAction holds off rings while a dialog runs. Death cancels the pending or running call, and
 * respawn or re-enabling restarts the wait.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;

/// <summary>
/// One phone call: the name is the queue's uniqueness key, ID and Part are passed to
/// QuestMsgN.PlayDialog, and the optional callbacks fire on start, end and reject.
/// </summary>
public class Caller
{
    private string npcName;
    public string[] dialogText;
    public int ID;
    public int Part;
    public UnityAction StartTalkingEvent;
    public UnityAction EndTalkingEvent;
    public UnityAction RejectTalkingEvent;

    public Caller(string __name)
    {
        this.npcName = __name;
    }

    public string NpcName { get { return this.npcName; } }
}

public class CellarPhCtrlN: MonoBehaviour
{
	public static CellarPhCtrlN I;
    public static event UnityAction<string> ViewPanel;
    public static event UnityAction AnswerToCallEvent;
    public static event UnityAction RejectCallEvent;
    private List<Caller> CallersList;
    private Caller currentCaller;
    private bool hasCaller = false;
    private bool inAction = false;
    public bool InAction
    {
        get
        {
            return inAction;
        }
        set
        {}
    }
    private Coroutine BetweenCallsCoroutine = null;
    private YieldInstruction yi;

    void Awake()
    {
        I = this;
        CallersList = new List<Caller>();
        RejectCallEvent += RejectAction;
        AnswerToCallEvent += CallerAction;
    }

    void Start()
    {
        CondContrlScr.ConditionDoneEvent += AddCallerToList;
        GlobalEventInGame.PlayerIsDeath += PlayerDeath;
        GlobalEventInGame.PlayerRespawn += RestartQueue;
    }
    void OnDestroy()
    {
        StopAllCoroutines();
	
		ClearCallers ();
		RejectCallEvent -= RejectAction;
		AnswerToCallEvent -= CallerAction;
		CondContrlScr.ConditionDoneEvent -= AddCallerToList;
    }

    void OnEnable()
    {
        RestartQueue();
    }

    void OnDisable()
    {
        if (BetweenCallsCoroutine != null)
            StopCoroutine(BetweenCallsCoroutine);
    }

    /// <summary>
    /// Makes the head of the queue current and, unless a dialog is running, starts a fresh 30
    /// second wait; an empty queue leaves everything unchanged.
    /// </summary>
    void RestartQueue()
    {
        if (CallersList.Count > 0)
        {
            currentCaller = CallersList[0];
            if (!inAction && currentCaller != null)
            {
                BetweenCallsCoroutine = StartCoroutine(PauseBetweenCalls(30f));
            }
        }
    }
    void ClearCallers()
    {
        currentCaller = null;
        CallersList.Clear();
    }
    void PlayerDeath()
    {
        // Death hides a running dialog without reporting it shown, so the call counts as rejected.
        if (inAction)
        {
            inAction = false;
            DialogViewer.I.OnDialogWasShown -= EndTalking;
        }
        RejectAction();
        if (BetweenCallsCoroutine != null) StopCoroutine(BetweenCallsCoroutine);
    }
        
    public static void RejectCall()
    {
        if (RejectCallEvent != null)
            RejectCallEvent();
    }

    public static void AnswerToCall()
    {
        if (AnswerToCallEvent != null)
            AnswerToCallEvent();
    }

    void CallerAction()
    {
        if (currentCaller != null)
        {
            if (currentCaller.StartTalkingEvent != null)
                currentCaller.StartTalkingEvent();
            DialogViewer.I.OnDialogWasShown += EndTalking;
            inAction = true;
            UserAnalytics.PushMessageSent("USER_ACTION_EVENTS:{ PhoneCall answer }");
            QuestMsgN.PlayDialog(currentCaller.ID, currentCaller.Part, null);
        }
    }

    void EndTalking()
    {
        inAction = false;
        DialogViewer.I.OnDialogWasShown -= EndTalking;
        if (currentCaller != null)
        {
            if (currentCaller.EndTalkingEvent != null)
                currentCaller.EndTalkingEvent();
            // Removing by index keeps the order of the rest of the queue; the next caller, if
            // any, becomes current and rings after a fresh wait.
            int index = CallersList.IndexOf(currentCaller);
            if (index != -1)
            {
                CallersList.RemoveAt(index);
            }
            currentCaller = null;
            RestartQueue();
        }
    }

    void RejectAction()
    {
        if (currentCaller != null)
        {
            if (currentCaller.RejectTalkingEvent != null)
                currentCaller.RejectTalkingEvent();
            UserAnalytics.PushMessageSent("USER_ACTION_EVENTS:{ PhoneCall reject }");
            // With callers A, B, C and A current, A moves to the end, giving B, C, A, and B
            // becomes current; a lone caller stays current and rings again after 30 seconds.
            if (CallersList.Count > 1)
            {
                int index = CallersList.IndexOf(currentCaller);
                CallersList.RemoveAt(index);
                CallersList.Add(currentCaller);
                currentCaller = CallersList[0];
            }
            ResetTimer(30f);
        }
    }

    void ResetTimer(float resetTime = 30f)
    {
        // No timer starts while a dialog runs or when there is no caller; any pending wait is
        // stopped first, so only one countdown is live.
        if (currentCaller != null && !inAction)
        {
            if (BetweenCallsCoroutine != null)
                StopCoroutine(BetweenCallsCoroutine);
            BetweenCallsCoroutine = StartCoroutine(PauseBetweenCalls(resetTime));
        }
    }


    void CallToMobile()
    {
        if (ViewPanel != null && currentCaller != null)
        {
            // If a dialog is still running when the wait ends, the ring is put off for another 30
            // seconds instead of being shown.
            if (!inAction)
            {
                ViewPanel(currentCaller.NpcName);
            }
            else
            {
                ResetTimer(30f);
            }
        }
    }

    IEnumerator PauseBetweenCalls(float time)
    {
        yi = new WaitForSeconds(time);
        hasCaller = true;
        yield return yi;
        CallToMobile();
        hasCaller = false;
    }

    public void AddCallerToList(Caller caller)
    {
        if (caller != null && !FindCallerName(caller.NpcName))
        {
            CallersList.Add(caller);
            // Only a caller added to an empty queue starts a call, after a short 5 second wait;
            // later callers wait their turn behind it.
            if (CallersList.Count == 1)
            {
				currentCaller = CallersList[0];
                if (!inAction && currentCaller != null)
                {
                    if (BetweenCallsCoroutine != null)
                        StopCoroutine(BetweenCallsCoroutine);
                    BetweenCallsCoroutine = StartCoroutine(PauseBetweenCalls(5f));
                }
            }
        }
    }

    /// <summary>
    /// CompareTo uses culture-sensitive comparison; a caller whose name matches one already queued
    /// is never added a second time.
    /// </summary>
    bool FindCallerName(string name)
    {
        int count = CallersList.Count;
        for (int i = 0; i < count; ++i)
        {
            if (CallersList[i].NpcName.CompareTo(name) == 0)
                return true;
        }
        return false;
    }
}
