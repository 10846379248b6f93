using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Starting the level: the host's scene 2 loads and runs, and is played through its own UI
/// without a script error.
/// </summary>
public class LevelTests : GameTest
{
    [Fact]
    public void LevelIsPlayedThroughItsOwnUI()
    {
        StaticData.PD.CountAmmoWeapons[(int)WeaponsKinds.HeavyPistol] = 14;
        LoadLevel();
        Engine.Run(3f);
        var player = Level.Player;
        var panel = UIGamePanel.I;
        var walkers = Object.FindObjectsOfType<WlkrMainCtrl>().Where(w => w.GetType() == typeof(WlkrMainCtrl)).ToArray();
        var cops = Object.FindObjectsOfType<CopNPC>();
        Assert.NotEmpty(walkers);
        Assert.NotEmpty(cops);
        var walkerAt = walkers.Select(w => w.transform.position).ToArray();
        var copAt = cops.Select(c => c.transform.position).ToArray();

        // A finger sliding right on the on-foot look area turns the camera right.
        TutorialTests.Drag(panel.LookTouchPad.TouchAreas[0], 64f);
        Engine.Run(3f);
        Assert.InRange(FreeLookCam.I.transform.eulerAngles.y, 5f, 90f);

        // The joystick walks the player.
        var start = new Vector2(200f, 200f);
        panel.MoveJoystick.OnPointerDown(new PointerEventData(null) { pointerId = 1, position = start });
        panel.MoveJoystick.OnDrag(new PointerEventData(null) { pointerId = 1, position = start + new Vector2(0f, panel.MoveJoystick.Radius) });
        Engine.Run(1f);
        panel.MoveJoystick.OnPointerUp(new PointerEventData(null) { pointerId = 1 });
        Assert.True(player.TF.position.magnitude > 3f, "the player walked to " + player.TF.position);

        // The car button walks him into the traffic car beside him; the car buttons drive it.
        // A car that waits at the red light, on the light's lane.
        AboutCar car = null;
        for (int i = 0; i < 600 && car == null; i++)
        {
            Engine.Step(Engine.FrameTime);
            car = TStraffSpawnItN.I.AllCars.FirstOrDefault(c => c.GO.activeSelf && c.RB.velocity.magnitude < 0.1f && c.TF.position.z < -30f);
        }
        player.TF.position = car.TF.position + car.TF.right * 2f;
        Engine.Run(0.6f);
        Press(panel.ButtonCar, 0);
        Engine.Run(3f);
        Assert.Same(car, player.GetCarControl.GetCurrentVehicle());
        var from = car.TF.position;
        Press(panel.ButtonsCarControl, 0, 2f);
        Assert.True(Vector3.Distance(from, car.TF.position) > 5f, "the car drove " + Vector3.Distance(from, car.TF.position));
        Press(panel.ButtonCar, 0);
        Engine.Run(0.5f);
        Assert.False(player.GetCarControl.CharInVehicle);

        // The next-weapon button takes the bat, then the pistol; the attack button shoots
        // the pedestrians ahead.
        var walker = Object.FindObjectsOfType<WlkrMainCtrl>().First(w => w.GetType() == typeof(WlkrMainCtrl) && w.AI.Character.LifeControl.isLived);
        Press(ChWeapCtrlN.Instance.ButtonsChooseWeapon, 1);
        Press(ChWeapCtrlN.Instance.ButtonsChooseWeapon, 1);
        Assert.Equal(WeaponsSubTypes.PISTOLS, player.WeaponControl.CurrentTypeWeapon);
        walker.AI.Agent.Stop();
        player.TF.position = walker.transform.position - walker.transform.forward * 5f;
        player.TF.LookAt(walker.transform.position);
        Press(panel.AttackButton.Button, 0, 1f);
        Assert.Contains(Object.FindObjectsOfType<WlkrMainCtrl>(), w => w.AI.Character.LifeControl.HP < 100);

        // The map button pauses the game on the pause screen; its Resume button plays on.
        Press(panel.ButtonMiniMap, 0);
        Assert.True(GameController.Paused);
        panel.InfoGame.GetComponentsInChildren<Button>().First(b => b.name == "Resume").onClick.Invoke();
        Assert.False(GameController.Paused);
        Assert.False(panel.InfoGame.gameObject.activeInHierarchy);

        // Death: the death dialog's restart answer brings the player back.
        player.LifeControl.TakeDamage(1000, false, null);
        Engine.Run(4f);
        var dialog = UserDialogMessage.ControllerUserDialogMessage.I.UIDialog;
        Assert.True(dialog.gameObject.activeSelf);
        Press(dialog.Buttons, 0);
        Engine.Run(3f);
        Assert.True(player.LifeControl.isLived);
        Assert.True(panel.gameObject.activeSelf);

        Assert.Contains(walkers, w => w != null && Vector3.Distance(w.transform.position, walkerAt[System.Array.IndexOf(walkers, w)]) > 1f);
        Assert.Contains(cops, c => c != null && Vector3.Distance(c.transform.position, copAt[System.Array.IndexOf(cops, c)]) > 1f);
        Assert.Empty(Errors);
    }
}
