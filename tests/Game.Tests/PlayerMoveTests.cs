/*
 * Checks walking with the on-screen joystick relative to the camera's turn, and getting into,
 * driving and leaving a car with the car button. Each test builds the player, joystick and camera
 * through PlayerScene, then steps one frame so their startup code has run before any input
 * arrives. Push sends a pointer-down and then a drag with the same pointer id, and Release ends
 * that pointer, so the joystick sees one continuous touch. Car tests add a car 2.5 m to the
 * player's right and, where driving is needed, the game panel's car buttons.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Walking with the joystick under the free-look camera, and getting in, driving and
/// leaving a car, through PlCtrl, ThirdPersonUserControl, MobileJoystick, FreeLookCam,
/// VisualGetInCar, CrUsMoveScrN and VechCtrlMediator.
/// </summary>
public class PlayerMoveTests : GameTest
{
    /// <summary>
    /// These fields are filled again by BuildPlayer in every test.
    /// </summary>
    CharAbout player;
    MobileJoystick joystick;
    FreeLookCam cam;

    void BuildPlayer(float cameraYaw)
    {
        player = PlayerScene.Build(cameraYaw, out joystick, out cam);
        Engine.Step(Engine.FrameTime);
    }

    /// <summary>
    /// A finger goes down on the joystick and slides by (dx, dy) pixels.
    /// </summary>
    void Push(float dx, float dy)
    {
        var start = new Vector2(200f, 200f);
        // The down, drag and up events all carry pointer id 1 so that the joystick treats them as
        // one finger.
        joystick.OnPointerDown(new PointerEventData(null) { pointerId = 1, position = start });
        joystick.OnDrag(new PointerEventData(null) { pointerId = 1, position = start + new Vector2(dx, dy) });
    }

    void Release()
    {
        joystick.OnPointerUp(new PointerEventData(null) { pointerId = 1 });
    }

    [Fact]
    public void JoystickWalksThePlayerWhereTheCameraLooksAndTheCameraFollows()
    {
        BuildPlayer(90f);

        // A full push up the joystick with the camera turned 90° walks the player along +x and not
        // along +z.
        Push(0f, joystick.Radius);
        Engine.Run(1f);
        var moved = player.TF.position;

        // One second at a full push covers about 4 m: 3.5 to 4.5 on x, with almost no drift on z.
        Assert.InRange(moved.x, 3.5f, 4.5f);
        Assert.InRange(moved.z, -0.1f, 0.1f);
        // The camera rig's position follows the player exactly.
        Assert.Equal(moved, cam.transform.position);

        Release();
        Engine.Run(0.5f);
        // After release the player stays exactly where he was; he does not drift on.
        Assert.Equal(moved, player.TF.position);
    }

    [Theory]
    [InlineData(0.05f, 0f)]
    [InlineData(0.3f, 1.5f)]
    [InlineData(3f, 4f)]
    public void ASmallPushWalksAStrongOneRunsAndATinyOneStands(float push, float metresPerSecond)
    {
        BuildPlayer(0f);

        // With the camera at 0°, forward is +z, so the z distance after one second is the speed in
        // metres per second.
        Push(0f, push * joystick.Radius);
        Engine.Run(1f);

        // 0.05 of the radius leaves him standing, 0.3 walks him at 1.5 m/s, and three times the
        // radius runs him at 4 m/s, the same as a full push; the check rounds to one decimal.
        Assert.Equal(metresPerSecond, player.TF.position.z, 1);
    }

    /// <summary>
    /// A car 2.5 m to the player's right, with its life, details and the player's controller.
    /// </summary>
    static AboutCar BuildCar()
    {
        var go = new GameObject("Car");
        go.transform.position = new Vector3(2.5f, 0f, 0f);
        // The TrafficCar tag is switched to Player while he drives and back again when he gets
        // out.
        go.tag = "TrafficCar";
        CarBody(go);
        go.AddComponent<VehicleDetails>();
        go.AddComponent<CrLScrN>();
        go.AddComponent<CarCtrlStyleELRIVIO>();
        return go.AddComponent<AboutCar>();
    }

    /// <summary>
    /// The car control buttons of the game panel (forward, back, left, right) as VechCtrlMediator
    /// finds them, and the mediator itself.
    /// </summary>
    static Image[] BuildCarButtons()
    {
        var triggers = new Image[4];
        for (int i = 0; i < 4; i++)
            triggers[i] = new GameObject("CarButton" + i).AddComponent<Image>();
        var buttonsGo = new GameObject("CarButtons");
        // The buttons object stays inactive until its triggers are assigned.
        buttonsGo.SetActive(false);
        var buttons = buttonsGo.AddComponent<UIPointerDownUpElements>();
        buttons.Triggers = triggers;
        buttonsGo.SetActive(true);

        var panelGo = new GameObject("GamePanel");
        panelGo.SetActive(false);
        // The panel stays inactive; it is only assigned as UIGamePanel.I so that the mediator
        // created next can find the car buttons through it.
        UIGamePanel.I = panelGo.AddComponent<UIGamePanel>();
        UIGamePanel.I.ButtonsCarControl = buttons;
        new GameObject("CarInput").AddComponent<VechCtrlMediator>();
        return triggers;
    }

    [Fact]
    public void TheCarButtonWalksThePlayerIntoTheCarHeDrivesItAndGetsOut()
    {
        BuildPlayer(0f);
        var car = BuildCar();
        var carButtons = BuildCarButtons();
        Engine.Run(0.5f);

        // The car button starts the walk to the car's door; two seconds give him time to walk
        // there and get in.
        UserInterfaceCallback.OnClickButtonCar();
        Engine.Run(2f);

        Assert.True(player.GetCarControl.CharInVehicle);
        Assert.Same(car, player.GetCarControl.GetCurrentVehicle());
        // While he drives, the character object is hidden and the car becomes the object under
        // player control.
        Assert.False(player.GO.activeSelf);
        Assert.Equal(car.TF, PlScrN.CurrentObjectPlayerControl);
        Assert.Equal("Player", car.GO.tag);

        // Holding the first trigger, forward, for two seconds drives the car more than 5 m along
        // z, and the camera follows the car.
        carButtons[0].GetComponent<EventTrigger>().OnPointerDown(new PointerEventData(null));
        Engine.Run(2f);
        carButtons[0].GetComponent<EventTrigger>().OnPointerUp(new PointerEventData(null));
        Assert.True(car.TF.position.z > 5f, "the car drove " + car.TF.position.z);
        Assert.Equal(car.TF.position, cam.transform.position);

        // Getting out happens within this call, so the checks that follow need no engine step.
        UserInterfaceCallback.OnClickButtonCar();

        Assert.False(player.GetCarControl.CharInVehicle);
        Assert.True(player.GO.activeSelf);
        Assert.Null(player.TF.parent);
        Assert.InRange(Vector3.Distance(player.TF.position, car.TF.position), 1f, 3f);
        Assert.Equal(player.TF, PlScrN.CurrentObjectPlayerControl);
        Assert.Equal("TrafficCar", car.GO.tag);
        // The car he leaves has its handbrake set to 1.
        Assert.Equal(1f, car.Controller.handbrakeInput);
    }

    [Fact]
    public void ACarLeftForAnotherOnTheWayToItsDoorNoLongerBreaksALaterWalkWhenItBlowsUp()
    {
        BuildPlayer(0f);
        var first = BuildCar();
        // The second car, placed 40 m away, stands for a bought car.
        var bought = BuildCar();
        bought.TF.position = new Vector3(-40f, 0f, 0f);
        Engine.RegisterPrefab("Game/VisualEffects/Explosion", new GameObject("CarExplosion"));
        Engine.Run(0.5f);

        // On the way to the first car's door he is put straight into another (the car shop does).
        UserInterfaceCallback.OnClickButtonCar();
        Engine.Step(Engine.FrameTime);
        // One frame after the walk to the first car has begun, he is seated straight into the
        // bought car.
        Assert.True(PlCtrl.I.CarControl.ForceSeatInVehicle(bought));
        Engine.Run(0.5f);
        // This press gets him out of the bought car; the next one starts a walk back to it.
        UserInterfaceCallback.OnClickButtonCar();
        Engine.Run(0.5f);

        // He walks to the bought car; the first one blows up meanwhile.
        UserInterfaceCallback.OnClickButtonCar();
        Engine.Step(Engine.FrameTime);
        // The first car is destroyed one frame into that walk; the walk must still end with him in
        // the bought car.
        first.LifeControl.SetDamage(1000f);
        Engine.Run(2f);

        Assert.True(player.GetCarControl.CharInVehicle);
        Assert.Same(bought, player.GetCarControl.GetCurrentVehicle());
    }

    [Fact]
    public void ACarOutOfReachIsNotBoardedAndTheJoystickKeepsControl()
    {
        BuildPlayer(0f);
        var car = BuildCar();
        // 10 m away the car is out of reach, so the car button does nothing.
        car.TF.position = new Vector3(10f, 0f, 0f);
        Engine.Run(0.5f);

        UserInterfaceCallback.OnClickButtonCar();
        Push(0f, joystick.Radius);
        Engine.Run(0.5f);

        Assert.False(player.GetCarControl.CharInVehicle);
        // Half a second at a full push still moves him more than 1.5 m, so the joystick kept
        // control.
        Assert.True(player.TF.position.z > 1.5f);
    }
}

/// <summary>
/// What a level holds for the player: the character (life, melee, AI that walks it to a car door,
/// getting-in control), PlCtrl, the joystick and the camera rig turned to cameraYaw.
/// </summary>
static class PlayerScene
{
    public static CharAbout Build(float cameraYaw, out MobileJoystick joystick, out FreeLookCam cam)
    {
        var go = new GameObject("Player");
        // The player object stays inactive until all its components are added and the AI has its
        // agent and Run movement type.
        go.SetActive(false);
        go.tag = "Player";
        var player = go.AddComponent<CharAbout>();
        go.AddComponent<Rigidbody>();
        go.AddComponent<CapsuleCollider>();
        go.AddComponent<ThirdPersonCharacter>();
        go.AddComponent<HealScr>();
        go.AddComponent<DmgScr>();
        var ai = go.AddComponent<ImprovedAICharacterControl>();
        ai.Agent = go.AddComponent<NavMeshAgent>();
        ai.TypeMove = MovementType.Run;
        go.AddComponent<VisualGetInCar>();
        go.SetActive(true);

        new GameObject("UICallbacks").AddComponent<UserInterfaceCallback>();
        new GameObject("PlayerControl").AddComponent<PlCtrl>().PlayerTarget = player;
        joystick = new GameObject("Joystick").AddComponent<MobileJoystick>();

        var rig = new GameObject("CameraRig");
        rig.SetActive(false);
        // The rig is turned to cameraYaw, which sets the direction a joystick push walks him in.
        rig.transform.rotation = Quaternion.Euler(0f, cameraYaw, 0f);
        var pivot = new GameObject("Pivot");
        // Parenting with worldPositionStays false keeps the pivot and camera at the rig's own
        // position and turn.
        pivot.transform.SetParent(rig.transform, false);
        var camera = new GameObject("Camera");
        camera.transform.SetParent(pivot.transform, false);
        camera.AddComponent<Camera>();
        cam = rig.AddComponent<FreeLookCam>();
        // The touch pad is set before the rig is activated, so FreeLookCam starts up with it.
        GameTest.Set(cam, "TPad", new GameObject("LookPad").AddComponent<TouchPad>());
        rig.SetActive(true);
        return player;
    }
}
