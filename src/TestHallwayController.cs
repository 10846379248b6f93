/*
 * Switches the player between open-world play and a hallway cover mission. StartMission takes the
 * first mission if it is AVAILABLE and hands it and the character controller to the cover system.
 * It then locks weapons to rifles with unlimited pistol and rifle ammo and disables the joystick,
 * police, bandits, traffic and distance spawning. Finally it activates the mobs. When the mission
 * raises MissionCompleteEvent, SetDefaultMode restores all of this and disables the mobs. Both
 * methods rely on references cached in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TestHallwayController : MonoBehaviour {

    //*******************************************
    public HWquest[] Missions;                       // Перемещения по комнатам - сущности миссий   
    public TriggerZone StartMissionTrigger;         // Триггер старта миссий, скрыт полностью в префабе, но оставлен для возможных подсказок или анимаций
    //*******************************************

    [Header("Controllers:")]
	public CoverSysReworkedN 		   newCoverSystem;			// Состоит из логики разделения пространства и линий в случае фланга (пары) (обрабатывает сразу нажатия)
	public HWMainCharCtrl		   mainCharacterCtrl;			// Логика хождения персонажа в бою c отметкой сложных для обзора с укрытий точек, отдает свои сущности контроллеру для обзора территории
	//*******************************************************

    public static TestHallwayController I;

    //*******************************************************
    private WeapScrN PlayerWeapon;
    private CrshPlayer Crosshair;
    private MobileJoystick Joystick;

    private CopContrlN PoliceCtrl;
    private BandContrl BanditsCtrl;
    //*******************************************************

    private void Awake()
    {
        I = this;
        
    }


    private void Start()
    {
        // StartMission and SetDefaultMode use PlayerWeapon, PoliceCtrl and BanditsCtrl without
        // null checks, so they need these instances to exist when Start runs.
        PlayerWeapon = PlScrN.Info.WeaponControl; 
        Crosshair = CrshPlayer.Instance;
        Joystick = MobileJoystick.I;

        PoliceCtrl = CopContrlN.Instance;
        BanditsCtrl = BandContrl.Instance;
    }

    //******************************************************
    private IEnumerator StartNow() {    // Костыль на болевой старт миссии в этом метке

        // Starting the mission is delayed until the end of the current frame.
        yield return new WaitForEndOfFrame();

        StartMission();
    }

    //******************************************************
    public void StartMission() {    // Активация стартовой миссии

        // Only the first element of Missions is ever started here.
        if (Missions.Length > 0 && Missions[0] != null)
        {

            // A mission in PROCESS or COMPLETE is not restarted; RestartMissionWhenPlayerDeath
            // resets the state to AVAILABLE first.
            if (Missions[0].MissionState == HallwayMissionState.AVAILABLE)
            {

                newCoverSystem.CurrentMission = Missions[0];
				//***********************************************

                if (Joystick)
                {
                    Joystick.enabled = false;
                } 


                PlCtrl.I.ControlWeapon.ChooseWeapon(WeaponsSubTypes.RIFLES);

                PlCtrl.I.ControlWeapon.SetUnlimitedAmmo(WeaponsSubTypes.PISTOLS, true);
                PlCtrl.I.ControlWeapon.SetUnlimitedAmmo(WeaponsSubTypes.RIFLES, true);

				//***********************************************
                newCoverSystem.playerHallwayControl = mainCharacterCtrl;

				PlScrN.Info.AI.TypeMove = MovementType.Run;

				//***********************************************
                newCoverSystem.CurrentMission.MissionCompleteEvent -= SetDefaultMode;
                // Removing before adding keeps a single subscription when StartMission runs again
                // after a restart.
                newCoverSystem.CurrentMission.MissionCompleteEvent += SetDefaultMode;

                PlayerWeapon.ShootingMode = WeaponMode.HALLWAY;
                PoliceCtrl.CanAddStars = false;
                // Stars are cleared and further stars blocked before the police controller is
                // switched off.
                PoliceCtrl.SetStarsToZero();
                PoliceCtrl.enabled = false;
                BanditsCtrl.enabled = false;

                if (TStraffSpawnItN.I != null) {

                    TStraffSpawnItN.I.ActiveAllCars(false, true);
                }

                if (WMetaCtrlN.I != null) {
                    WMetaCtrlN.I.DespawnAll();
                    WMetaCtrlN.I.IsSpawningOnDistance = false;
                }

                // Mobs are activated last, after the mission and the character controller have
                // been assigned to the cover system.
                newCoverSystem.ActivateMobsAndLines();

                //============================
            }
        }
    }

    //******************************************************
    public void RestartMissionWhenPlayerDeath() {     // Рестарт миссии, необходимо для фиксов некоторых багов с бронёй

        // Without a current mission the state is not reset, and StartMission still checks
        // Missions[0]'s own state.
        if (newCoverSystem.CurrentMission) {
            newCoverSystem.CurrentMission.MissionState = HallwayMissionState.AVAILABLE;
        }

        StartMission();
    }

    //******************************************************
    private void SetDefaultMode() {   // Сброс состояния контроллера 

        //*************************************
        if (Joystick) {
            Joystick.enabled = true;
        }

        if (Crosshair) {
            Crosshair.Cam.CurrentState = Crosshair.Cam.PrevState = CameraState.CARTOON;
        }

        if (newCoverSystem.CurrentMission) {
            // Unsubscribing here makes the completion handler run once per start.
            newCoverSystem.CurrentMission.MissionCompleteEvent -= SetDefaultMode;
        }

        PlayerWeapon.ShootingMode = WeaponMode.CUSTOM;
        PoliceCtrl.CanAddStars = true;
        PoliceCtrl.enabled = true;
        BanditsCtrl.enabled = true;

        if (TStraffSpawnItN.I != null) {
            TStraffSpawnItN.I.ActiveAllCars(true, true);
        }

        if (WMetaCtrlN.I != null) {
            WMetaCtrlN.I.IsSpawningOnDistance = true;
        }

        // Weapons stay on rifles, but the ammo limits for pistols and rifles are restored below.
        newCoverSystem.DisableMobs();

        PlCtrl.I.ControlWeapon.ChooseWeapon(WeaponsSubTypes.RIFLES);

        PlCtrl.I.ControlWeapon.SetUnlimitedAmmo(WeaponsSubTypes.PISTOLS, false);
        PlCtrl.I.ControlWeapon.SetUnlimitedAmmo(WeaponsSubTypes.RIFLES, false);
    }
}
