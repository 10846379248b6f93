using System;
using System.Collections.Generic;
using UnityEngine;

public class TimCtrlN : MonoBehaviour
{
    public const int NULL_ID = -1;
    public static TimCtrlN Instance;
    List<Node> ListOfTimers;

    int countTimers;
    Node tempNode;

    int maxID = NULL_ID;
    bool deepPaused = false; float deepPauseBeginTime;
    /// <summary>
    /// Only unscaled timers are shifted on resume; scaled ones stay paused because scaled time is
    /// assumed to stop alongside.
    /// </summary>
    public void DeepPauseTimers(bool deepPause)
    {
        if (deepPaused == deepPause) return;
        deepPaused = deepPause;

        if (deepPause)
        {
            deepPauseBeginTime = TmngrScr.TimeUnscaleTime;
        }
        else
        {
            // The paused wall-clock length is added so unscaled timers fire as if the pause never
            // happened.
            var toAddTime = TmngrScr.TimeUnscaleTime - deepPauseBeginTime;
            for (int i = 0; i < countTimers; i++)
            {
                tempNode = ListOfTimers[i];
                if (tempNode.UnscaleTime)
                {
                    tempNode.CounterTimer += toAddTime;
                }
            }
        }
    }

    /// <summary>
    /// Use AddTimer() to register a new timer. This method will return a timer ID number which you should store for future referencing.
    /// Get back later by using this ID. This list are completely controlled by TimerManager. Do not access them directly!
    /// </summary>
    public int AddTimer(float timer, Action act, bool unscale = false)
    {
        if (act == null) return NULL_ID;
        tempNode = new Node()
        {
            Timer = timer,
            ActionOn = act,
            UnscaleTime = unscale,
            CounterTimer = (unscale ? Time.unscaledTime : Time.time) + timer,
            ID = (maxID + 1 == NULL_ID ? 0 : ++maxID)
        };
        ListOfTimers.Add(tempNode);
        countTimers++;
        return tempNode.ID;
    }

    /// <summary>
    /// Call this method to delete a timer.
    /// </summary>
    public int StopTimer(int num)
    {
        if (num != NULL_ID)
            for (int i = countTimers - 1; i >= 0; i--)
            {
                tempNode = ListOfTimers[i];
                if (tempNode.ID == num)
                {
                    // Lowering maxID when the newest timer goes lets its ID be handed out again.
                    if (tempNode.ID == maxID) maxID--;
                    ListOfTimers.RemoveAt(i);
                    countTimers--;
                    break;
                }
            }
        // Always returns NULL_ID, so callers can reset their stored ID with the result.
        return NULL_ID;
    }

    /// <summary>
    /// Update a timer. Use this method if you have a timer and you want to reset its Timer and ActionOn.
    /// You must specify the timer in int ReturnID.
    /// </summary>
    /// <param name="num">Number of timer</param>
    /// <param name="act">If act is null then timer stopped.</param>
    public int UpdateTimer(int num, float newTime, Action act, bool createIfNone = false, bool unscale = false)
    {
        // Without createIfNone, NULL_ID means there is no timer to update.
        if (num == NULL_ID && !createIfNone)
            return NULL_ID;
        bool stop = act == null;
        if (stop)
            StopTimer(num);
        else
            for (int i = countTimers - 1; i >= 0; i--)
            {
                tempNode = ListOfTimers[i];
                if (tempNode.ID == num)
                {
                    tempNode.ActionOn = act;
                    tempNode.UnscaleTime = unscale;
                    // The Timer field is left at its old value; only the fire time changes.
                    tempNode.CounterTimer = (unscale ? Time.unscaledTime : Time.time) + newTime;
                    return num;
                }
            }
        return createIfNone && !stop ? AddTimer(newTime, act, unscale) : NULL_ID;
    }

    class Node
    {
        public float Timer;
        public float CounterTimer;
        public Action ActionOn;
        public bool UnscaleTime;
        public int ID;
    }

    void Awake()
    {
        Instance = this;
        ListOfTimers = new List<Node>(10);
    }

    void Update()
    {
        if (deepPaused) return;
        var scaledTime = Time.time;
        var unscaledTime = Time.unscaledTime;
        // Walking backward lets entries be removed inside the loop without skipping any.
        for (int i = countTimers - 1; i >= 0; i--)
        {
            //Search timers for execute
            tempNode = ListOfTimers[i];
            if ((tempNode.UnscaleTime ? unscaledTime : scaledTime) >= tempNode.CounterTimer)
            {
                // The node is removed before its callback runs, so the callback may add or stop
                // timers; added ones sit at the end and are not reached this frame.
                ListOfTimers.RemoveAt(i);
                countTimers--;
                if (tempNode.ActionOn != null)
                    tempNode.ActionOn();
            }
        }
    }
}
