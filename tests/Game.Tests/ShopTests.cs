/*
 * Tests buying in the weapon, clothes and car shops, the home storage of bought or saved goods,
 * the door questions, and a door's open and close events, each on a fresh ShopScene. Each test
 * sets the saved data in StaticData.PD first, builds a ShopScene, attaches the shops it needs with
 * their category lists, calls Start, and then walks the player into a trigger door so the shop
 * window opens. Buttons are pressed by invoking their onClick handlers directly, and the engine is
 * stepped a frame or run for a span where a result only shows after an update. ShopScene is not a
 * GameTest, so the using static import lets it call GameTest's static helpers, such as Child and
 * Set, unqualified.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameTest;

/// <summary>
/// Buying weapons, clothes and cars, the home storage and entering shops; and the shop
/// rules they rest on.
/// </summary>
public class ShopTests : GameTest
{
    /// <summary>
    /// The bought ammo is checked in three places: the gun on the player, the saved per-weapon
    /// counts indexed by the enum value, and the single weapon category of the home storage.
    /// </summary>
    [Fact]
    public void BuyingThePistolInTheGunShopTakesTheMoneyAndGivesAmmo()
    {
        // 500 less the pistol's price of 100 gives the 400 asserted after buying, both in the
        // saved data and in the window's money text.
        StaticData.PD.Money = 500;
        var s = new ShopScene(WeaponsKinds.DefaultPistol);
        // ShopScene.Gun sets AddCountAmmo to 24, so one purchase from zero ammo gives the 24
        // rounds expected below.
        s.WeaponShop(Pistols(ShopScene.Gun(WeaponsKinds.DefaultPistol, 100)));
        s.Start();

        s.WalkInto(s.Door(ObjectType.WEAPON_SHOP));
        Assert.Equal("DefaultPistol", s.Window.Container.ItemNameText.text);
        s.Window.Container.BuyButton.onClick.Invoke();

        Assert.Equal(400, StaticData.PD.Money);
        Assert.Equal("400", s.Window.Container.MoneyText.text);
        Assert.Equal(24, s.Player.Gun(WeaponsKinds.DefaultPistol).OverAllAmmo);
        Assert.Equal(24, StaticData.PD.CountAmmoWeapons[(int)WeaponsKinds.DefaultPistol]);
        Assert.Equal(new[] { (int)WeaponsKinds.DefaultPistol }, s.House.Weapons.GetCategories()[0].Types);
    }

    [Fact]
    public void BuyingACapPutsItOnTheHeroAndKeepsItInTheWardrobe()
    {
        // 300 less the cap's price of 120 leaves the 180 checked below.
        StaticData.PD.Money = 300;
        var s = new ShopScene();
        s.ClothesShop(Cloth(ClothesSubTypes.CUSTOM, ShopScene.Cloth(ClothKinds.Cap, 120)));
        s.Start();

        s.WalkInto(s.Door(ObjectType.CLOTHES_SHOP));
        s.Window.Container.BuyButton.onClick.Invoke();
        Engine.Step(Engine.FrameTime);

        Assert.Equal(180, StaticData.PD.Money);
        Assert.Equal((int)ClothKinds.Cap, StaticData.PD.ClothesOnHero[(int)ClothesSlotType.HEAD]);
        // Instantiate names a copy after its prefab plus "(Clone)", so this name shows that the
        // cap prefab registered under Clothes/OnHero/Cap was placed under the head point.
        Assert.Equal("Cap(Clone)", s.Head.GetChild(0).name);
        // A bought item shows "Bought" in place of its price and can't be bought again.
        Assert.Equal("Bought", s.Window.Container.PriceItemText.text);
        Assert.False(s.Window.Container.BuyButton.interactable);
        // The storage keeps the cap under the CUSTOM category with status Used while it is worn.
        Assert.Equal(StatusModelHouse.Used, s.House.Clothes.SelectItem((int)ClothesSubTypes.CUSTOM, (int)ClothKinds.Cap).GetStatus());
    }

    [Fact]
    public void BuyingACarPlacesItInTheShopZoneWithThePlayerAtTheWheel()
    {
        StaticData.PD.Money = 5000;
        var s = new ShopScene(carControl: true);
        // The zone given to CarShop is where the bought car must stand; its position is asserted
        // exactly below.
        ControllerShopCars shop = s.CarShop(new Vector3(30f, 0f, 0f));
        // The sedan costs 1000 of the 5000, leaving 4000, and its type matches the prefab that
        // CarShop registers under Cars/PrefabCars/Sedan.
        var sedan = new ShopCar { Type = CarsKinds.Sedan, PriceMoney = 1000, Available = 1, Visible = 1 };
        // Set replaces the car shop's categories field with one CUSTOM category whose only model
        // is the sedan.
        Set(shop, "categories", new List<ShopCarCategory> { new ShopCarCategory { Category = CategoryCar.CUSTOM, Available = 1, Visible = 1, Models = new List<ShopCar> { sedan } } });
        s.Start();

        s.WalkInto(s.Door(ObjectType.CARS_SHOP));
        s.Window.Container.BuyButton.onClick.Invoke();
        Engine.Step(Engine.FrameTime);

        Assert.Equal(4000, StaticData.PD.Money);
        // After buying, the player is expected to be in the new car, and the shop window is
        // expected to be closed.
        VechInfN car = s.Player.Player.GetCarControl.GetCurrentVehicle();
        Assert.NotNull(car);
        Assert.Equal("Sedan(Clone)", car.name);
        Assert.Equal(new Vector3(30f, 0f, 0f), car.transform.position);
        Assert.False(s.Window.Container.gameObject.activeSelf);
    }

    [Fact]
    public void HomeStorageTakesABoughtCapOffAndPutsItOnAgain()
    {
        StaticData.PD.Money = 300;
        var s = new ShopScene();
        s.ClothesShop(Cloth(ClothesSubTypes.CUSTOM, ShopScene.Cloth(ClothKinds.Cap, 120)));
        s.Start();
        s.WalkInto(s.Door(ObjectType.CLOTHES_SHOP));
        s.Window.Container.BuyButton.onClick.Invoke();
        Engine.Step(Engine.FrameTime);

        // The first stored category and its first type pick out the cap that was just bought.
        DataCategory stored = s.House.Clothes.GetCategories()[0];
        HouseCloth cap = s.House.Clothes.SelectItem(stored.ID, stored.Types[0]);
        Assert.True(s.House.Clothes.IsAvailable);
        Assert.False(cap.Select(true)); // already worn

        // Select(false) takes the cap off: it returns true, empties the head, writes -1 to the
        // head slot of ClothesOnHero and turns the status to CanUse.
        Assert.True(cap.Select(false));
        Engine.Step(Engine.FrameTime);
        Assert.Equal(0, s.Head.childCount);
        Assert.Equal(-1, StaticData.PD.ClothesOnHero[(int)ClothesSlotType.HEAD]);
        Assert.Equal(StatusModelHouse.CanUse, cap.GetStatus());

        // Selecting the cap again succeeds now that it is no longer worn, and one model is back
        // under the head.
        Assert.True(cap.Select(true));
        Engine.Step(Engine.FrameTime);
        Assert.Equal(1, s.Head.childCount);
    }

    [Fact]
    public void HomeStorageHoldsWhatTheSavedDataOwnWhenTheLevelLoads()
    {
        // A 1 in Clothes marks the cap as owned, and a nonzero ammo count does the same for the
        // pistol; nothing is bought here, so storage has to fill from saved data at Start.
        StaticData.PD.Clothes[(int)ClothKinds.Cap] = 1;
        StaticData.PD.CountAmmoWeapons[(int)WeaponsKinds.DefaultPistol] = 24;
        var s = new ShopScene(WeaponsKinds.DefaultPistol);
        s.Start();

        Assert.Equal(new[] { (int)ClothKinds.Cap }, s.House.Clothes.GetCategories()[0].Types);
        Assert.Equal(new[] { (int)WeaponsKinds.DefaultPistol }, s.House.Weapons.GetCategories()[0].Types);
    }

    [Fact]
    public void TheShopDoorOpensTheWindowTheBackButtonLeavesAndTheDoorOpensItAgain()
    {
        var s = new ShopScene(WeaponsKinds.DefaultPistol);
        s.WeaponShop(Pistols(ShopScene.Gun(WeaponsKinds.DefaultPistol, 100)));
        s.Start();
        GameObject door = s.Door(ObjectType.WEAPON_SHOP);
        // The container starts hidden, as BuildWindow leaves it.
        Assert.False(s.Window.Container.gameObject.activeSelf);

        s.WalkInto(door);
        Assert.True(s.Window.Container.gameObject.activeSelf);
        Assert.Equal("DO YOU WANT TO ENTER WEAPON SHOP?", s.Window.WelcomeText.text);

        // BackButton is a GameObject, so its Button is fetched before the click is invoked.
        s.Window.Container.BackButton.GetComponent<Button>().onClick.Invoke();
        Assert.False(s.Window.Container.gameObject.activeSelf);

        // Moving the player back to the origin, outside the door's box, and running 0.2 s takes it
        // out of the trigger, so walking in again is a new entry that must reopen the window.
        s.Player.Player.transform.position = Vector3.zero;
        Engine.Run(0.2f);
        s.WalkInto(door);
        Assert.True(s.Window.Container.gameObject.activeSelf);
    }

    [Fact]
    public void TheHomeDoorAsksToEnterAndEitherButtonClosesTheQuestion()
    {
        var s = new ShopScene();
        // The enter question is built by hand here: a GoToHousePanN with its panel, its text and
        // two buttons.
        var ask = s.Player.Root("HousePanel").AddComponent<GoToHousePanN>();
        ask.EnterPanelUI = Child(ask.gameObject, "Panel").AddComponent<EnterToBuildingPanelUI>();
        ask.EnterPanelText = Child(ask.EnterPanelUI.gameObject, "Text").AddComponent<Text>();
        ask.EnterButton = Child(ask.EnterPanelUI.gameObject, "Enter").AddComponent<Button>();
        ask.ExitButton = Child(ask.EnterPanelUI.gameObject, "Exit").AddComponent<Button>();
        GameObject door = s.Door(ObjectType.CLOTHES_SHOP);
        // BildTutor's HomeDoor is set to the clothes shop door, which is the door this test walks
        // into.
        s.Player.Root("HomeTutor").AddComponent<BildTutor>().HomeDoor = door.GetComponent<MapInteractiveObject>();
        s.Start();

        // Each pass leaves the door, walks back in, and closes the question with one of the two
        // buttons: Enter first, then Exit.
        foreach (Button button in new[] { ask.EnterButton, ask.ExitButton })
        {
            s.Player.Player.transform.position = Vector3.zero;
            Engine.Run(0.2f);
            s.WalkInto(door);
            Assert.True(ask.EnterPanelUI.gameObject.activeSelf);
            Assert.Equal("DO YOU WANT TO ENTER CLOTHES SHOP?", ask.EnterPanelText.text);
            button.onClick.Invoke();
            Assert.False(ask.EnterPanelUI.gameObject.activeSelf);
        }
        NoExceptions();
    }

    [Fact]
    public void WithoutEnoughMoneyThePriceShowsButNothingIsBought()
    {
        // 50 is below the pistol's price of 100.
        StaticData.PD.Money = 50;
        var s = new ShopScene(WeaponsKinds.DefaultPistol);
        s.WeaponShop(Pistols(ShopScene.Gun(WeaponsKinds.DefaultPistol, 100)));
        s.Start();
        s.WalkInto(s.Door(ObjectType.WEAPON_SHOP));

        Assert.Equal("100", s.Window.Container.PriceItemText.text);
        Assert.False(s.Window.Container.BuyButton.interactable);
        // The click is forced even though the button is not interactable; nothing may change:
        // money stays at 50, there is no ammo, and the home weapon storage stays unavailable.
        s.Window.Container.BuyButton.onClick.Invoke();

        Assert.Equal(50, StaticData.PD.Money);
        Assert.Equal(0, s.Player.Gun(WeaponsKinds.DefaultPistol).OverAllAmmo);
        Assert.False(s.House.Weapons.IsAvailable);
    }

    [Fact]
    public void AWeaponWithFullAmmoShowsLimitAndAnUnavailableOneTheLock()
    {
        StaticData.PD.Money = 500;
        // Here 120 pistol rounds count as full ammo, so the pistol shows Limit in place of its
        // price.
        StaticData.PD.CountAmmoWeapons[(int)WeaponsKinds.DefaultPistol] = 120;
        var s = new ShopScene(WeaponsKinds.DefaultPistol);
        ShopWeapon heavy = ShopScene.Gun(WeaponsKinds.HeavyPistol, 200);
        // Available 0 keeps the heavy pistol listed but locked.
        heavy.Available = 0;
        s.WeaponShop(Pistols(ShopScene.Gun(WeaponsKinds.DefaultPistol, 100), heavy));
        s.Start();
        s.WalkInto(s.Door(ObjectType.WEAPON_SHOP));
        ContainerUI c = s.Window.Container;

        // 1/2 means the first of the two pistols is shown.
        Assert.Equal("1/2", c.ItemsNumbersText.text);
        Assert.Equal("Limit", c.PriceItemText.text);
        Assert.False(c.BuyButton.interactable);
        // The lock image is off for the pistol and on for the unavailable heavy pistol.
        Assert.False(c.LockItemImage.enabled);

        c.NextItemButton.onClick.Invoke();
        Assert.Equal("HeavyPistol", c.ItemNameText.text);
        Assert.Equal("Unavailable", c.PriceItemText.text);
        Assert.True(c.LockItemImage.enabled);
        Assert.False(c.BuyButton.interactable);
    }

    [Fact]
    public void HiddenItemsAndCategoriesAreLeftOutOfTheShop()
    {
        var s = new ShopScene(WeaponsKinds.DefaultPistol);
        ShopWeapon heavy = ShopScene.Gun(WeaponsKinds.HeavyPistol, 200);
        // Visible 0 hides the heavy pistol; set on the rifles category, it hides that tab.
        heavy.Visible = 0;
        ShopWeaponCategory rifles = Category(WeaponsSubTypes.RIFLES, ShopScene.Gun(WeaponsKinds.RifleAK, 300));
        rifles.Visible = 0;
        s.WeaponShop(Pistols(heavy, ShopScene.Gun(WeaponsKinds.DefaultPistol, 100)), rifles);
        s.Start();
        s.WalkInto(s.Door(ObjectType.WEAPON_SHOP));

        // Only the pistol is counted, though the hidden heavy pistol comes first in the list.
        Assert.Equal("1/1", s.Window.Container.ItemsNumbersText.text);
        Assert.Equal("DefaultPistol", s.Window.Container.ItemNameText.text);
        // Categories[1] is the second tab, which would show the rifles.
        Assert.False(s.Window.Categories[1].gameObject.activeSelf);
    }

    [Fact]
    public void ANewHatReplacesTheOneWornInTheSameSlot()
    {
        // 500 less 100 for the cap and 150 for the hat leaves 250.
        StaticData.PD.Money = 500;
        var s = new ShopScene();
        s.ClothesShop(Cloth(ClothesSubTypes.CUSTOM, ShopScene.Cloth(ClothKinds.Cap, 100), ShopScene.Cloth(ClothKinds.CowboyHat, 150)));
        s.Start();
        s.WalkInto(s.Door(ObjectType.CLOTHES_SHOP));

        s.Window.Container.BuyButton.onClick.Invoke();
        // After the cap is bought and worn, Next moves on to the cowboy hat, which is bought as
        // well.
        s.Window.Container.NextItemButton.onClick.Invoke();
        s.Window.Container.BuyButton.onClick.Invoke();
        Engine.Step(Engine.FrameTime);

        Assert.Equal(250, StaticData.PD.Money);
        // Both hats use the HEAD slot, so only the last one bought stays under the head.
        Assert.Equal(1, s.Head.childCount);
        Assert.Equal("CowboyHat(Clone)", s.Head.GetChild(0).name);
        Assert.Equal((int)ClothKinds.CowboyHat, StaticData.PD.ClothesOnHero[(int)ClothesSlotType.HEAD]);
        Assert.Equal(1, StaticData.PD.Clothes[(int)ClothKinds.Cap]); // still owned
    }

    [Fact]
    public void AManStandingWhereTheBoughtCarGoesIsLiftedClear()
    {
        StaticData.PD.Money = 5000;
        var s = new ShopScene(carControl: true);
        ControllerShopCars shop = s.CarShop(new Vector3(30f, 0f, 0f));
        // The zone's 90 degree turn about y is expected to carry over to the created car.
        shop.InteractiveCarsStore.InteractiveZones[0].Rotation = new Vector3(0f, 90f, 0f);
        s.Start();
        // The pedestrian has a collider and a CharAbout and stands exactly where the car will be
        // created.
        GameObject man = new GameObject("Pedestrian");
        man.transform.position = new Vector3(30f, 0f, 0f);
        man.AddComponent<CapsuleCollider>();
        var about = man.AddComponent<CharAbout>();

        // The car is created directly in zone 1 instead of being bought.
        GameObject car = shop.InteractiveCarsStore.CreateCarInZone(1, CarsKinds.Sedan);

        Assert.Equal(new Vector3(30f, 0f, 0f), car.transform.position);
        // The angle and the height are compared after rounding to 1 and 3 decimal places, so small
        // float error in the transform doesn't fail the test.
        Assert.Equal(90f, car.transform.rotation.eulerAngles.y, 1);
        // The man is expected to be lifted to a height of 3 m while the car keeps its place.
        Assert.Equal(3f, about.transform.position.y, 3);
    }

    [Fact]
    public void ADoorTellsWhenItHasOpenedAndWhenItHasClosed()
    {
        // The leaf moves between the Closed point at the origin and the Opened point 2 m along x,
        // over doorTime of 1 s.
        var leaf = At("Leaf", Vector3.zero);
        var door = Make<CrDoorLrp>("Door", d =>
        {
            Set(d, "doorObj", leaf);
            Set(d, "doorClosed", At("Closed", Vector3.zero));
            Set(d, "doorOpened", At("Opened", new Vector3(2f, 0f, 0f)));
            d.doorTime = 1f;
        });
        var ends = new List<string>();
        door.OnOpenEnd += () => ends.Add("opened");
        door.OnCloseEnd += () => ends.Add("closed");

        door.OpenDoor();
        // Running 1.5 s, longer than the 1 s doorTime, lets the move finish, so the leaf sits at
        // the opened point and the open event has fired.
        Engine.Run(1.5f);
        Assert.Equal(new Vector3(2f, 0f, 0f), leaf.position);
        door.CloseDoor();
        Engine.Run(1.5f);
        // Each end event fires once, in the order of the moves.
        Assert.Equal(new[] { "opened", "closed" }, ends);
    }

    /// <summary>
    /// Builds a visible, available pistol category holding the given guns in order.
    /// </summary>
    static ShopWeaponCategory Pistols(params ShopWeapon[] guns)
    {
        return Category(WeaponsSubTypes.PISTOLS, guns);
    }

    static ShopWeaponCategory Category(WeaponsSubTypes type, params ShopWeapon[] guns)
    {
        // Available and Visible set to 1 make the category listed and open; the list copies the
        // params array.
        return new ShopWeaponCategory { Category = type, Available = 1, Visible = 1, Models = new List<ShopWeapon>(guns) };
    }

    /// <summary>
    /// Builds a clothes category; ShopScene.Cloth, which builds a single item, is a different
    /// method with the same name.
    /// </summary>
    static ShopClothCategory Cloth(ClothesSubTypes type, params ShopCloth[] clothes)
    {
        return new ShopClothCategory { Category = type, Available = 1, Visible = 1, Models = new List<ShopCloth>(clothes) };
    }
}

/// <summary>
/// The player (WeaponScene) and what the level holds for shopping: the building entrances
/// (CtrlGoToBild), the home storage, the hero's clothes, the shop window, and the shops asked for.
/// </summary>
internal sealed class ShopScene
{
    /// <summary>
    /// All four fields are set once in the constructor; Window is shared by every shop added
    /// afterwards.
    /// </summary>
    public readonly WeaponScene Player;
    public readonly SetUIShopNhouse Window;
    public readonly CtrlHouseN House;
    public readonly Transform Head;

    /// <summary>
    /// The guns given here are passed on to WeaponScene; this overload leaves out car control.
    /// </summary>
    public ShopScene(params WeaponsKinds[] guns) : this(false, guns) { }

    public ShopScene(bool carControl, params WeaponsKinds[] guns)
    {
        Player = new WeaponScene(guns);
        // Only the car tests ask for VisualGetInCar on the player.
        if (carControl)
            Player.Player.gameObject.AddComponent<VisualGetInCar>();
        Player.Root("Buildings").AddComponent<CtrlGoToBild>();

        GameObject house = Player.Root("House");
        // The home storage gets its weapon and clothes controllers on the same object and stores
        // them as its Weapons and Clothes.
        House = house.AddComponent<CtrlHouseN>();
        House.Weapons = house.AddComponent<ControllerHouseWeapons>();
        House.Clothes = house.AddComponent<ControllerHouseClothes>();

        // Head sits 1.8 m above the player's origin and is handed to ClCtrlN as the point for worn
        // hats.
        Head = Child(Player.Player.gameObject, "Head").transform;
        Head.localPosition = new Vector3(0f, 1.8f, 0f);
        Player.Root("Clothes").AddComponent<ClCtrlN>().HeadPoint = Head;
        // Each hat kind gets a prefab registered under Clothes/OnHero/ plus its enum name; the
        // tests find worn hats by that name with "(Clone)" added.
        foreach (ClothKinds kind in new[] { ClothKinds.Cap, ClothKinds.CowboyHat })
            Engine.RegisterPrefab("Clothes/OnHero/" + kind, new GameObject(kind.ToString()));

        // The window is built last, with its container hidden.
        Window = BuildWindow(Player.Root("ShopUI"));
    }

    public void WeaponShop(params ShopWeaponCategory[] categories)
    {
        // Each shop gets its own root object, uses the shared window, and has its categories field
        // written by Set.
        var shop = Player.Root("WeaponShop").AddComponent<ControllerShopWeapons>();
        shop.UI = Window;
        Set(shop, "categories", new List<ShopWeaponCategory>(categories));
    }

    public void ClothesShop(params ShopClothCategory[] categories)
    {
        var shop = Player.Root("ClothesShop").AddComponent<ControllerShopClothes>();
        shop.UI = Window;
        Set(shop, "categories", new List<ShopClothCategory>(categories));
    }

    /// <summary>The car shop, whose zone 1 (4 x 4 m) at zone is where bought cars stand.</summary>
    public ControllerShopCars CarShop(Vector3 zone)
    {
        GameObject go = Player.Root("CarShop");
        var store = go.AddComponent<InteractiveCarsStore>();
        // Zone 1's box is centred 1 m above the given position with half size 2, 1, 2, so it also
        // reaches from the ground to 2 m up.
        store.InteractiveZones = new[] { new InteractiveCreateZone { ID = 1, Position = zone, Center = zone + Vector3.up, HalfSize = new Vector3(2f, 1f, 2f) } };
        var shop = go.AddComponent<ControllerShopCars>();
        shop.UI = Window;
        shop.InteractiveCarsStore = store;

        // The sedan prefab gets a car body and the vehicle components, and is registered under
        // Cars/PrefabCars/Sedan; the tests see the bought car as Sedan(Clone).
        var prefab = new GameObject("Sedan");
        CarBody(prefab);
        prefab.AddComponent<VehicleDetails>();
        prefab.AddComponent<CrLScrN>();
        prefab.AddComponent<CarCtrlStyleELRIVIO>();
        prefab.AddComponent<AboutCar>();
        Engine.RegisterPrefab("Cars/PrefabCars/Sedan", prefab);
        return shop;
    }

    public void Start()
    {
        // Every test calls this after its shops are added.
        Player.Start();
    }

    /// <summary>An entrance: a trigger box 10 m ahead of the player.</summary>
    public GameObject Door(ObjectType type)
    {
        var go = new GameObject("Door " + type);
        // At z 10, with the box centred 1 m up and 2 m on a side, the trigger spans z 9 to 11 and
        // y 0 to 2, so a player at the origin is outside it.
        go.transform.position = new Vector3(0f, 0f, 10f);
        var box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.center = new Vector3(0f, 1f, 0f);
        box.size = new Vector3(2f, 2f, 2f);
        go.AddComponent<MapInteractiveObject>().Type = type;
        return go;
    }

    public void WalkInto(GameObject door)
    {
        // The player is placed at the door's position, inside the box, and 0.2 s is run so the
        // engine can react to the trigger.
        Player.Player.transform.position = door.transform.position;
        Engine.Run(0.2f);
    }

    public static ShopWeapon Gun(WeaponsKinds kind, int price)
    {
        // Every gun gives 24 rounds and is visible and available; tests change Available or
        // Visible on the returned object.
        return new ShopWeapon { Type = kind, PriceMoney = price, AddCountAmmo = 24, Available = 1, Visible = 1 };
    }

    public static ShopCloth Cloth(ClothKinds kind, int price)
    {
        return new ShopCloth { Type = kind, PriceMoney = price, Available = 1, Visible = 1 };
    }

    /// <summary>The shop window: three category tabs, and the item panel with its buttons, hidden at first.</summary>
    static SetUIShopNhouse BuildWindow(GameObject go)
    {
        var ui = go.AddComponent<SetUIShopNhouse>();
        ui.WelcomeText = Text(go, "Welcome");
        // There are three tabs, indexed 0 to 2; a test reads Categories[1] to see whether the
        // second category is shown.
        ui.Categories = new SetUIShopContN[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject tab = Child(go, "Category" + i);
            var cat = ui.Categories[i] = tab.AddComponent<SetUIShopContN>();
            cat.Button = tab.AddComponent<Image>();
            tab.AddComponent<Button>();
            cat.Name = Text(tab, "Name");
            cat.Lock = Child(tab, "Lock").AddComponent<Image>();
        }

        GameObject panel = Child(go, "Container");
        // The container stays off until a door opens the window.
        panel.SetActive(false);
        var c = ui.Container = panel.AddComponent<ContainerUI>();
        c.ItemPanel = Child(panel, "ItemPanel");
        c.NextItemButton = Child(panel, "Next").AddComponent<Button>();
        c.PrevItemButton = Child(panel, "Prev").AddComponent<Button>();
        c.BuyButton = Child(panel, "Buy").AddComponent<Button>();
        // BackButton is kept as a GameObject, and its Button is added to it on the next line.
        c.BackButton = Child(panel, "Back");
        c.BackButton.AddComponent<Button>();
        c.DressClothesButton = Child(panel, "Dress").AddComponent<Button>();
        c.ClothesButtonText = Text(panel, "DressText");
        c.MoneyText = Text(panel, "Money");
        c.ItemNameText = Text(panel, "ItemName");
        c.ItemsNumbersText = Text(panel, "ItemNumbers");
        c.PriceItemText = Text(panel, "Price");
        c.LockItemImage = Child(panel, "Lock").AddComponent<Image>();
        return ui;
    }

    /// <summary>
    /// Adds a child object with the given name and gives it a Text.
    /// </summary>
    static Text Text(GameObject parent, string name)
    {
        return Child(parent, name).AddComponent<Text>();
    }
}
