/*
 * Drives the player's damage flash and death-to-respawn flow. A damage event shows
 * VisualDamagePanel briefly. A PlayerIsDeath event cancels that flash, slows time, shows the
 * panel, then runs PreRespawnPlayer, which by default opens a dialog wired to ContinueAction and
 * RestartAction. Both default actions fade the screen through BlackColScr, reset the character and
 * move it to PlayerRespawnPlace. Awake must run before Start, since Start subscribes to events and
 * installs the default actions.
 */
using UnityEngine;
using System;
using System.Collections;
using Random = UnityEngine.Random;

public class WlkLifeCtrlN : MonoBehaviour {
	private const float TimeToDamageUI = 0.2f;
	private const float TimeScaleToDeath = 0.5f;

	private Action PreRespawnPlayer;
	private Action continueAction;
	private Action restartAction;


	/// <summary>
	/// Assigned in Awake, so the last instance to awake is the one referenced.
	/// </summary>
	public static WlkLifeCtrlN I;
	public GameObject VisualDamagePanel;
	public Transform PlayerRespawnPlace;
	
	private Coroutine damageTake;
	private Coroutine AfterDeathPlayer;
	
	/// <summary>
	/// Built once in Awake and reused by every damage flash, so no new WaitForSeconds is allocated
	/// per hit.
	/// </summary>
	private YieldInstruction yi_VisualDamagePanel;

	/// <summary>
	/// Each null argument falls back to a default, so a null preRespawn still opens the death
	/// dialog.
	/// </summary>
	public void SetManualRespawnActions(Action preRespawn, Action actRestart = null, Action actContinue = null)
	{
		PreRespawnPlayer = preRespawn ?? UIDeathPlayer;
		
		restartAction = actRestart ?? DefaultRestart;
		continueAction = actContinue ?? DefaultContinue;
	}

	private void DefaultRestart()
	{
		// The respawn and the 200 money charge run inside the callback given to Show; continue
		// uses the same sequence without the charge.
		BlackColScr.Instance.Show(1, () =>
		{
			DefaultRespawnAction();
			PlCtrl.I.ControlMoney.Money -= 200;
			BlackColScr.Instance.Hide(1, null, false);
		}, true);
	}
	
	private void DefaultContinue()
	{
		BlackColScr.Instance.Show(1, () =>
		                               {
			                               DefaultRespawnAction();
			                               BlackColScr.Instance.Hide(1, null, false);
		                               }, true);
	}

	private void DefaultRespawnAction()
	{
		RespawnAction();

		// Runs after RespawnAction, so the character is reset before it is moved to the respawn
		// point.
		PlScrN.Info.TF.position = PlayerRespawnPlace.position;
		PlScrN.Info.TF.rotation = PlayerRespawnPlace.rotation;
	}

	private void OnDeathPlayer()
	{
		// Stops an earlier run so that a repeated death event restarts the sequence instead of
		// running two in parallel.
		if (AfterDeathPlayer != null)
			StopCoroutine(AfterDeathPlayer);
		AfterDeathPlayer = StartCoroutine(FallDeath());
	}
	public void OnRespawnPlayer()
	{
		VisualDamagePanel.SetActive(false);
		TmngrScr.SetScaleTime(1);
		CopContrlN.Instance.SetStarsToZero();
		// Cancelling the pending death sequence keeps the dialog from opening after the player has
		// already respawned.
		if (AfterDeathPlayer != null)
			StopCoroutine(AfterDeathPlayer);
	}

	private IEnumerator FallDeath () {
		// Without this, a running flash would switch the panel off 0.2 s later, in the middle of
		// the death overlay.
		if (damageTake != null) {
			StopCoroutine(damageTake);
			damageTake = null;
		}

		TmngrScr.SetScaleTime(TimeScaleToDeath);
		VisualDamagePanel.SetActive(true);
		yield return new WaitForSeconds(1.5f);
		TmngrScr.SetScaleTime(1);

		if (PreRespawnPlayer == null)
			UIDeathPlayer();
		else
			PreRespawnPlayer();
	}

	private void RestartAction()
	{
		if (restartAction != null)
			restartAction();
	}

	private void ContinueAction()
	{
		AdGenerator.I.ShowAnyAD(true, 1);
		if (continueAction != null)
			continueAction();
	}

	public void RespawnAction()
	{
		VisualDamagePanel.SetActive(false);
		PlScrN.Info.Character.SetDefault(true);
	}

	private void UIDeathPlayer()
	{
		UserDialogMessage.ControllerUserDialogMessage.I
			.OnDeathPlayer(ContinueAction, RestartAction);
	}

	/// <summary>
	/// k is not used; hits during an active flash neither extend nor restart it.
	/// </summary>
	public void OnTakeDamage(int k)
	{
		if (damageTake == null)
			damageTake = StartCoroutine(OffVisualDamagePanel());
	}

	private IEnumerator OffVisualDamagePanel()
	{
		VisualDamagePanel.SetActive(true);
		yield return yi_VisualDamagePanel;
		VisualDamagePanel.SetActive(false);
		// Clearing the handle is what lets the next hit start a new flash.
		damageTake = null;
	}

	private void Awake () {
		I = this;
		yi_VisualDamagePanel = new WaitForSeconds(TimeToDamageUI);
	}

	private void Start ()
	{
		GlobalEventInGame.PlayerIsDeath += OnDeathPlayer;
		GlobalEventInGame.PlayerRespawn += OnRespawnPlayer;

		PlCtrl.I.ControlHealth.OnTakeDamage += OnTakeDamage;

		SetManualRespawnActions(UIDeathPlayer);
	}

	private void OnDestroy ()
	{
		GlobalEventInGame.PlayerIsDeath -= OnDeathPlayer;
		GlobalEventInGame.PlayerRespawn -= OnRespawnPlayer;

		if (PlCtrl.I != null)
			PlCtrl.I.ControlHealth.OnTakeDamage -= OnTakeDamage;
	}
}
