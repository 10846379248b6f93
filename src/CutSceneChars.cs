/*
 * Plays back recorded movement legs for cutscene characters and places the cutscene camera, each
 * optionally calling a callback once its move completes.
 */
using System;
using UnityEngine;

[Serializable]
public class CutsceneCharMovememnts {
    public CharAbout runner;

    public CharMovement[] movements;

    public int nextMovement = 0;
    /// <summary>
    /// True once every recorded leg has been started; DoMovement then logs an error and never calls
    /// its callback.
    /// </summary>
    public bool isFinished { get { return nextMovement >= movements.Length; } }

    public void DoMovement(Action act = null) {
        if (isFinished) {
            Debug.LogError(runner.name + " have no more recorded movements!");
            return;
        }
        runner.AI.TypeMove = movements[nextMovement].movementType;
        if (movements[nextMovement].start!=null) {
            runner.transform.position = movements[nextMovement].start.position;
            runner.transform.rotation = movements[nextMovement].start.rotation;
            runner.AI.Agent.Warp(movements[nextMovement].start.position);
        }
        else {
            // With no start point, the runner's own Transform is stored as the start, so the
            // runner moves on from where it stands.
            movements[nextMovement].start = runner.transform;
        }
        if (movements[nextMovement].end==null) {
            runner.AI.TypeMove = MovementType.Idle;
        }
        if (runner.AI.TypeMove != MovementType.Idle) {
            runner.AI.SetTarget(movements[nextMovement].end.position);
            if (act != null) {
                Action tempA = null;
                // One-shot handler: it removes itself from WasReachedTarget before calling act, so
                // act runs once even if the event fires again.
                tempA = () => {
                    runner.AI.WasReachedTarget -= tempA;
                    act();
                };
                runner.AI.WasReachedTarget += tempA;
            }
        }
        else if (act!=null) {
            act();
        }
        // Advanced whether the leg walks or stays idle.
        nextMovement++;
    }
}

[Serializable]
public class CamMovement {
    public Transform start, end;
    public float time = 1f;
    FlyingCamImproved cam;
    
    public void Init(FlyingCamImproved caam) {
        cam = FlyingCamImproved.I;
    }

    public void DoMovement(Action act = null) {
        if (cam==null) {
            cam = FlyingCamImproved.I;
        }
        if (!cam.enabled) cam.enabled = true;
        // A move with only end set becomes a jump to that point by moving end into start; if both
        // are empty it logs and returns without calling act.
        if (start==null) {
            if (end==null) {
                Debug.Log("Empty cam movement");
                return;
            }
            start = end;
            end = null;
        }
        if (end==null) {
            cam.Relocate(start);
            if (act!=null) {
                act();
            }
        }
        else if (time>0f){
            cam.Relocate(start);
            // Fly speed is the inverse of the duration; for example, time 2 gives 0.5.
            cam.FlySpeed = 1f / time;
            cam.FlyFromTo(end, act);
        }
        else {
            cam.Relocate(end);
            if (act!=null) {
                act();
            }
        }
    }
}
