/*
 * Runs one mission segment as a chain of event handlers: a first cutscene, then a shootout, then a
 * second cutscene, then cleanup. TaskStart must come first, since it stores the controller that
 * later handlers read for characters and use to report completion. The cutscene handlers
 * unsubscribe themselves when they fire.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class Quest2part3 : MonoBehaviour
{
	public CutSceneM2_2 CutScene1;

	public CutSceneM2_3 CutScene2;

	public CoverSysReworkedN CoverSystem;

	public TestHallwayController Perestrelka_iopta;

	public Transform PlayerEndPos;

	public Transform CarRespawn;

	public Transform Misc;

	private Quest2MainLineN ctrlMngr;

	public Quest2part3()
	{
	}

	public void TaskStart(Quest2MainLineN task)
	{
		this.ctrlMngr = task;
		this.StartMission();
	}

	public void StartMission()
	{
		base.gameObject.SetActive(true);
		this.CutScene1.MainStart(this.ctrlMngr.Global.Tommy, PlScrN.Info, this.ctrlMngr.Global.CarTommy);
		this.CutScene1.EndCutScene += this.OnEndCutScene1;
	}

	public void RestartMission()
	{
	}

	private void OnEndCutScene1()
	{
		this.CutScene1.EndCutScene -= this.OnEndCutScene1;
		this.Perestrelka_iopta.StartMission();
		// Completion is read from the cover system's current mission, so the shootout must already
		// have become the current mission by the time StartMission returns.
		this.CoverSystem.CurrentMission.MissionCompleteEvent += this.OnEndPerestrelka_iopta;
	}

	private void OnEndPerestrelka_iopta()
	{
		this.CutScene2.MainStart(this.ctrlMngr.Global.Tommy, this.ctrlMngr.Global.Z, PlScrN.Info);
		this.CutScene2.EndCutScene += this.OnEndCutScene2;
	}

	private void OnEndCutScene2()
	{
		this.CutScene2.EndCutScene -= this.OnEndCutScene2;
		PlScrN.Info.TF.position = this.PlayerEndPos.position;
		StaticCarData.CreateCarByIDAtPosition(7, this.CarRespawn.position, this.CarRespawn.rotation);
		// Detaching Misc keeps it in the scene if it was a child of this object when TaskRelease
		// destroys it.
		this.Misc.SetParent(null);
		WlkLifeCtrlN.I.SetManualRespawnActions(null, null, null);
		UserAnalytics.PushMessageSent("CHECKPOINTS:{ Mission_2_Part_3 - Complete } ");
		this.ctrlMngr.TaskComplete(2);
	}

	public void TaskRelease()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
