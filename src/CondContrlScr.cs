/*
 * Maps each ConditionType to a predicate over an integer argument, checked against money and saved
 * mission progress. It also passes callers whose condition is met to ConditionDoneEvent, which
 * CellarPhCtrlN uses to queue calls. Types without a case return a null predicate.
 */
using System;
using UnityEngine;
using System.Linq.Expressions;
using UnityEngine.Events;

public class ConditionInfo
{
    public int Value;
}

public class CondContrlScr : MonoBehaviour
{
    public static CondContrlScr Instance;
    public static UnityAction<Caller> ConditionDoneEvent;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Nothing is raised for a null caller or when no listener is subscribed.
    /// </summary>
    public void Action(Caller caller)
    {
        if (caller != null && ConditionDoneEvent != null)
        {
            ConditionDoneEvent(caller);
        }
    }

    public Predicate<int> GetCondition(ConditionType ID)
    {
        Predicate<int> condition = null;
        switch (ID)
        {
            case ConditionType.MONEY:
                condition = CheckMoneyInCash;
                break;
            case ConditionType.GUN_AVAILABLE:
                condition = CheckGunAvailable;
                break;
            case ConditionType.HAS_GUN_AND_AMMO:
                condition = CheckGunAvailableAndHasAmmo;
                break;
            case ConditionType.CURRENT_NUMBER_MISSION_COMPLETE:
                condition = CheckNumberOfMissionComplete;
                break;
            case ConditionType.ALL_MISSIONS_COMPLETE:
                condition = CheckAllMissionsComplete;
                break;
            case ConditionType.ZERO_MISSIONS_COMPLETE:
                condition = CheckNoneMissionsComplete;
                break;
            case ConditionType.MISSION_COMPLETE:
                condition = CheckMissionComplete;
                break;
            
                
        }
        return condition;
    }

    bool CheckMoneyInCash(int arg)
    {
        // Passes when money is at least arg, so an exactly equal amount passes.
        return PlCtrl.I.ControlMoney.Money >= arg;
    }

    bool CheckMissionComplete(int arg)
    {
        // arg is the mission key, and the check passes only when that mission's value is 1.
        return StaticData.PD.CompletedMissions[arg] == 1;
    }

    bool CheckGunAvailable(int arg)
    {
        return false;
    }

    bool CheckGunAvailableAndHasAmmo(int arg)
    {
        return false;
    }

    /// <summary>
    /// Counts completed missions in any order, reading keys 0 to Count-1. With values 1,0,1,1 the
    /// count is 3, so arg 3 passes and arg 4 fails.
    /// </summary>
    bool CheckNumberOfMissionComplete(int arg)
    {
        int completeMissions = 0;
        for(int i = 0; i < StaticData.PD.CompletedMissions.Count; i++)
        {
            if(StaticData.PD.CompletedMissions[i] == 1)
            {
                completeMissions++;
            }
        }
        return arg <= completeMissions;
    }
    /// <summary>
    /// Counts only the unbroken run of completed missions starting at key 0, so with values 1,0,1,1
    /// the count stops at 1.
    /// </summary>
    bool CheckNumberOfMissionCompleteByOrder(int arg)
    {
        int completeMissions = 0;
        for(int i = 0; i < StaticData.PD.CompletedMissions.Count; i++)
        {
            if(StaticData.PD.CompletedMissions[i] == 1)
            {
                completeMissions++;
            }
            else
            {
                break;
            }
        }
        return arg <= completeMissions;
    }
    bool CheckAllMissionsComplete(int arg)
    {
        // True when no mission holds 0; arg is ignored here and in CheckNoneMissionsComplete.
        return !StaticData.PD.CompletedMissions.ContainsValue(0);
    }

    bool CheckNoneMissionsComplete(int arg)
    {
        return !StaticData.PD.CompletedMissions.ContainsValue(1);
    }

    bool CheckNumberOfMissionsCompleteAndOutOfHome(int arg)
    {
        int completeMissions = 0;
        for(int i = 0; i < StaticData.PD.CompletedMissions.Count; i++)
        {
            if(StaticData.PD.CompletedMissions[i] == 1)
            {
                completeMissions++;
            }
        }
        return arg <= completeMissions;
    }

}
