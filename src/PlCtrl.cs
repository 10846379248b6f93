/*
 * Ties the player's character (PlayerTarget) to the health, money, weapon, movement and car
 * systems, and exposes them through the static I. Start passes the character's parts to the nested
 * controllers, then hands control to the user. Later, PlScrN.Active switches between user control
 * and none, and SetAIControl lets the character's AI drive instead. Update passes the joystick
 * motion and camera rotation to the movement controller every frame. The nested controllers copy
 * their values into StaticData.PD and raise events for UI listeners, and enabling or disabling the
 * component toggles the health and death handlers.
 */
using System;
using UnityEngine;

/// <summary>
/// Контроллер состояний игрока
/// </summary>
public class PlCtrl : MonoBehaviour
{
    public static PlCtrl I;

    public CharAbout PlayerTarget;
    public HealthControl ControlHealth = new HealthControl();
    private MediatorDeath deathPlayer = new MediatorDeath();
    public MoneyControl ControlMoney = new MoneyControl();
    public WeaponControl ControlWeapon = new WeaponControl();
    public ThirdPersonUserControl MoveControl = new ThirdPersonUserControl();
    public CrUsMoveScrN CarControl = new CrUsMoveScrN();

    #region MonoBehaviours
    void Awake()
    {
        I = this;
    }
    void OnDestroy()
    {
        GlobalEventInGame.SetDefault();
    }
    void Start()
    {
        // OnEnable has already run with no HealScr attached, so the health handlers subscribe only
        // here; later disable and enable cycles toggle them.
        ControlHealth.SetPlayerHealth(PlayerTarget.LifeControl);
        MoveControl.Init(PlayerTarget);
        // The car controller and the in-vehicle camera hook are set up only for characters that
        // have car control.
        if (PlayerTarget.GetCarControl != null)
        {
            CarControl.Init(PlayerTarget);
            PlScrN.Info.GetCarControl.InVehicle += OnInCar;
        }
        ControlWeapon.Init(PlayerTarget.WeaponControl, PlayerTarget.DamagerControl);
        ControlMoney.Init();
        SetUserControl();
        PlScrN.Active += OnPlayerActive;
    }

    private void OnInCar(VechInfN _veh)
    {
        FreeLookCam.I.PositionCameraToCar(_veh.DetailsVehicle.SizeVeh);
    }

    void OnPlayerActive(bool state)
    {
        if (state)
        {
            SetUserControl();
        }
        else
        {
            DeactiveMoveControl();
        }
    }
    public void DeactiveMoveControl()
    {
        PlayerTarget.AI.Active(false);
        MoveControl.Active(false);
    }
    /// <summary>
    /// AI and manual movement are switched as a pair so that only one of them drives the character.
    /// </summary>
    public void SetUserControl()
    {
        PlayerTarget.AI.Active(false);
        MoveControl.Active(true);
    }
    public void SetAIControl()
    {
        PlayerTarget.AI.Active(true);
        MoveControl.Active(false);
    }

    void OnEnable()
    {
        ControlHealth.Active(true);
        deathPlayer.Active(true);
    }
    void OnDisable()
    {
        ControlHealth.Active(false);
        deathPlayer.Active(false);
    }

    void Update()
    {
        // Called every frame whatever the control mode, so MobileJoystick.I and FreeLookCam.I must
        // exist.
        MoveControl.ManualControl(MobileJoystick.I.PublicMotion, FreeLookCam.I.camTrans.rotation);
    }
    #endregion MonoBehaviours

    #region Control of System

    #region Control of HealthControl
    /// <summary>
    /// Wraps the player's HealScr. While active, it subscribes to the HealScr's events, mirrors
    /// current health and armor into StaticData.PD, forwards damage and change events to listeners,
    /// and reports death and respawn to GlobalEventInGame.
    /// </summary>
    public class HealthControl
    {
        #region Event

        //Event for UI client
        public event Action<HealScr> SwitchTarget;
        public event Action<int, int> ChangeHealth;
        public event Action<int, int> ChangeArmor;
        public event Action<int> OnTakeDamage;

        #endregion Event

        #region PublicField
        public int CountDeathInSession;
        public int LastTimeDeath;
        #endregion PublicField

        #region PrivateField
        public HealScr Healther;
        private bool isActive, isDeath;
        #endregion PrivateField

        #region Constructor
        public HealthControl()
        {
            CountDeathInSession = 0;
            LastTimeDeath = -1;
        }
        #endregion Constructor

        #region PrivateMethod
        /// <summary>
        /// Unsubscribes from any previous HealScr before switching, then subscribes to the new one
        /// before Set, so any change events raised by Set's assignments already reach the handlers.
        /// </summary>
        public void SetPlayerHealth(HealScr healther)
        {
            if (healther == null)
                return;
            if (Healther != null)
                Active(false);
            Healther = healther;
            Active(true);

            Set();
        }

        /// <summary>
        /// Maximums come from StaticData and current values from the saved player data, so health
        /// and armor carry over.
        /// </summary>
        private void Set()
        {
            Healther.Health = StaticData.MaxPlayerHealth;
            Healther.Armor = StaticData.MaxPlayerArmor;
            Healther.HP = StaticData.PD.CurrentHealth;
            Healther.ARMOR = StaticData.PD.CurrentArmor;
        }

        void SetEvents(bool state)
        {
            if (state)
            {
                Healther.OnChangeArmor += OnChangeArmor;
                Healther.OnChangeHealth += OnChangeHealth;
                Healther.OnDeath += DeathPlayer;
                Healther.OnResurrection += PlayerRespawn;
                Healther.TakenDamage += OnTakenDamage;

            }
            else
            {
                Healther.OnChangeArmor -= OnChangeArmor;
                Healther.OnChangeHealth -= OnChangeHealth;
                Healther.OnDeath -= DeathPlayer;
                Healther.OnResurrection -= PlayerRespawn;
                Healther.TakenDamage -= OnTakenDamage;
            }
        }

        void OnTakenDamage(int k)
        {
            if (OnTakeDamage != null)
                OnTakeDamage(k);
        }
        #endregion PrivateMethod

        #region PubliStuff
        /// <summary>
        /// Repeated calls with the same state do nothing, which keeps each handler subscribed at
        /// most once. With no HealScr the state stays inactive, so a later Active(true) tries
        /// again.
        /// </summary>
        public void Active(bool state)
        {
            if (state == isActive)
                return;
            if (Healther != null)
            {
                isActive = state;
                SetEvents(state);
            }
            else
                isActive = false;
        }

        void DeathPlayer(GameObject sender)
        {
            GlobalEventInGame.PlayerIsDeath();
        }

        void PlayerRespawn()
        {
            GlobalEventInGame.PlayerRespawn();
        }
        /// <summary>
        /// The value is stored before listeners are notified, so StaticData.PD already holds it
        /// when they run.
        /// </summary>
        void OnChangeHealth(int val, int max)
        {
            StaticData.PD.CurrentHealth = val;
            if (ChangeHealth != null)
                ChangeHealth(val, max);
        }
        void OnChangeArmor(int val, int max)
        {
            StaticData.PD.CurrentArmor = val;
            if (ChangeArmor != null)
                ChangeArmor(val, max);
        }

        #endregion PubliStuff
    }
    #endregion Control of HealthControl

    #region Control of MediatorDeath
    /// <summary>
    /// Обрабатчик завершения миссии в случаи смерти игрока
    /// </summary>
    public class MediatorDeath
    {
        bool isActive;
        #region PublicStuff

        /// <summary>
        /// Only a real change of state reaches FailMission.
        /// </summary>
        public void Active(bool state)
        {
            if (isActive == state)
                return;
            isActive = state;
            FailMission(state);
        }

        void Death()
        {
        }

        void FailMission(bool state)
        {
        }

        #endregion PublicStuff

    }
    #endregion Control of MediatorDeath

    #region Control of MoneyControl
    public class MoneyControl
    {
        #region Event

        //Event for UI client
        public event Action<int> Change;

        #endregion Event

        int _money;
        public MoneyControl()
        {
        }
        /// <summary>
        /// The setter stores the value in StaticData.PD.Money and caches what that then returns, so
        /// _money and the Change event carry the stored figure.
        /// </summary>
        public int Money
        {
            get { return _money; }
            set
            {
                StaticData.PD.Money = value;
                _money = StaticData.PD.Money;
                if (Change != null)
                    Change(_money);
            }
        }

        /// <summary>
        /// Reassigns the saved amount to fill the cache and raise Change for current listeners.
        /// </summary>
        public void Init()
        {
            Money = StaticData.PD.Money;
        }
    }
    #endregion Control of MoneyControl

    #region Control of WeaponControl
    /// <summary>
    /// Links the character's WeapScrN and DmgScr to the attack button and keeps each weapon's ammo
    /// in StaticData.PD.CountAmmoWeapons, indexed by the weapon type cast to int.
    /// </summary>
    public class WeaponControl
    {
        public Action<WeapScrN> ChangeWeapon;
        public WeaponsSubTypes CurrentWeapon;
        public WeapScrN Weapon;
        public DmgScr Damager;

        public WeaponControl() { }

        /// <summary>
        /// Не используется
        /// </summary>
        /// <param name="weaponKind"></param>
        public bool ChangeTypeWeaponInSubtype(WeaponsKinds weaponKind)
        {
            return false;
        }
        /// <summary>
        /// Gives CurrentCountAmmoInCage/CountAmmo, so 12 and 60 show as 12/60; returns an empty
        /// string if the kind is not carried.
        /// </summary>
        public string ViewCountAmmo(WeaponsKinds weaponKind)
        {
            PropertiesWeapon wProp = GetWeaponByKind(weaponKind);
            return wProp == null ? string.Empty : wProp.CurrentCountAmmoInCage + "/" + wProp.CountAmmo;
        }
        public bool IsFullAmmo(WeaponsKinds weaponKind)
        {
            PropertiesWeapon wProp = GetWeaponByKind(weaponKind);
            return wProp != null && wProp.OverAllAmmo == wProp.Info.MaxCountAmmo;
        }
        /// <summary>
        /// Adds the amount StaticData.GetCountAmmo gives for the weapon's type, then saves the
        /// resulting overall count; does nothing if the kind is not carried.
        /// </summary>
        public void AddWeaponAmmo(WeaponsKinds weaponKind)
        {
            PropertiesWeapon wProp = GetWeaponByKind(weaponKind);
            if(wProp != null)
            {
                wProp.ChangeCountAmmo += StaticData.GetCountAmmo((int)wProp.Type);
                StaticData.PD.CountAmmoWeapons[(int)wProp.Type] = wProp.OverAllAmmo;
            }
        }
        public void AddWeaponAmmo(WeaponsKinds weaponKind, int count)
        {
            PropertiesWeapon wProp = GetWeaponByKind(weaponKind);
            if (wProp != null)
            {
                wProp.ChangeCountAmmo += count;
                StaticData.PD.CountAmmoWeapons[(int)wProp.Type] = wProp.OverAllAmmo;
            }
        }
        public void AddWeaponAllAmmo(int count)
        {
            if (Weapon != null && Weapon.data != null && Weapon.data.CurrentWeapons != null)
            {
                for (int j = Weapon.data.CurrentWeapons.Count - 1; j >= 0; j--)
                {
                    AddWeaponAmmo(Weapon.data.CurrentWeapons[j].Type, count);
                }
            }
        }
        /// <summary>
        /// Searches from the end, so with duplicate kinds the last entry wins; Weapon and its data
        /// must already be set.
        /// </summary>
        public PropertiesWeapon GetWeaponByKind(WeaponsKinds weaponKind)
        {
            for (int j = Weapon.data.CurrentWeapons.Count - 1; j >= 0; j--)
            {
                if (Weapon.data.CurrentWeapons[j].Type == weaponKind)
                {
                    return Weapon.data.CurrentWeapons[j];
                }
            }
            return null;
        }
        public bool ChooseWeapon(WeaponsSubTypes subType)
        {
            if (Weapon.ChooseWeapon(subType))
            {
                // The attack button drives melee with bare hands and shooting otherwise; each
                // handler is removed before it is added, so it is attached once.
                if (subType == WeaponsSubTypes.Hands)
                {
                    UIGamePanel.I.ClickButtonAttack -= Weapon.EbaniyKostilForShoot;
                    UIGamePanel.I.ClickButtonAttack -= Damager.FightOn;
                    UIGamePanel.I.ClickButtonAttack += Damager.FightOn;
                }
                else
                {
                    UIGamePanel.I.ClickButtonAttack -= Weapon.EbaniyKostilForShoot;
                    UIGamePanel.I.ClickButtonAttack += Weapon.EbaniyKostilForShoot;
                    UIGamePanel.I.ClickButtonAttack -= Damager.FightOn;
                }
                return true;
            }
            return false;

        }
        /// <summary>
        /// Cycles subtypes 0 to 8 with wrap-around, so from 7 it tries 8, then 0, 1 and so on. The
        /// loop ends when a subtype is chosen or Hands is reached.
        /// </summary>
        public void ChooseNextSubTypeWeapon()
        {
            WeaponsSubTypes temp = Weapon.CurrentTypeWeapon;
            do
            {
                temp = (WeaponsSubTypes)(((int)temp + 1) % 9);
            } while (!ChooseWeapon(temp) && temp != WeaponsSubTypes.Hands);
        }
        /// <summary>
        /// Same walk in reverse, wrapping from 0 to 8.
        /// </summary>
        public void ChoosePrevSubTypeWeapon()
        {
            WeaponsSubTypes temp = Weapon.CurrentTypeWeapon;
            do
            {
                int index = ((int)temp) - 1;
                if (index < 0)
                    index = 8;
                temp = (WeaponsSubTypes)index;
            } while (!ChooseWeapon(temp) && temp != WeaponsSubTypes.Hands);
        }
        public bool AvailableWeapon(WeaponsKinds kind)
        {
            return Weapon.data.CheckAvaialbleWeaponByKinds(kind);
        }
        /// <summary>
        /// Null arguments are ignored. The old handlers leave the attack button before the swap, so
        /// the replaced weapon gets no more clicks. ChooseWeapon then rebinds for the current
        /// subtype, and each carried weapon's ammo is loaded from the saved counts.
        /// </summary>
        public void SetWeapon(WeapScrN newWeapon, DmgScr newDmgControl)
        {
            if (newWeapon == null || newDmgControl == null)
                return;
            if(Weapon != null)
                UIGamePanel.I.ClickButtonAttack -= Weapon.EbaniyKostilForShoot;
            if(Damager != null)
                UIGamePanel.I.ClickButtonAttack -= Damager.FightOn;
            Weapon = newWeapon;
            Damager = newDmgControl;
            if(ChangeWeapon != null)
                ChangeWeapon(Weapon);
            ChooseWeapon(Weapon.CurrentTypeWeapon);
            if (Weapon != null && Weapon.data != null && Weapon.data.CurrentWeapons != null)
            {
                for (int i = Weapon.data.CurrentWeapons.Count - 1; i >= 0; i--)
                {
                    Weapon.data.CurrentWeapons[i].ChangeCountAmmo = StaticData.PD.CountAmmoWeapons[(int)Weapon.data.CurrentWeapons[i].Type];
                }
            }
        }
        public void Init(WeapScrN newWeaponControl, DmgScr newDmgControl)
        {
            SetWeapon(newWeaponControl, newDmgControl);
            // Removing the handler before adding it keeps repeated Init calls from subscribing
            // twice.
            StaticData.PreSave -= OnSaveKostil;
            StaticData.PreSave += OnSaveKostil;
        }

        /// <summary>
        /// Adding 0 to every carried weapon writes each overall count into
        /// StaticData.PD.CountAmmoWeapons when StaticData.PreSave fires.
        /// </summary>
        void OnSaveKostil()
        {
            AddWeaponAllAmmo(0);
        }
        public bool OpenWeapon(int id)
        {
            return false;
        }
        /// <summary>
        /// CheckAvailableWeapon fills wProp; an unavailable subtype returns false and changes
        /// nothing.
        /// </summary>
        public bool SetUnlimitedAmmo(WeaponsSubTypes subType, bool state = true)
        {
            PropertiesWeapon wProp = null;
            if(Weapon.data.CheckAvailableWeapon(subType, ref wProp))
            {
                wProp.SetUnlimitAmmo = state;
                return true;
            }
            return false;
        }
    }
    #endregion Control of WeaponControl

    #endregion Control of System
}
