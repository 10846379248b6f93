using UnityEngine;

public sealed class ControllerShopCars : ControllerShop<ShopCarCategory,ShopCar>
{
	public InteractiveCarsStore InteractiveCarsStore;
	public static ControllerShopCars I;

	private void Awake()
	{
		I = this;
	}

	public bool Buy(int ID, CarsKinds type)
	{
		GameObject carNew = InteractiveCarsStore.CreateCarInZone(ID,type);
        // A failed spawn, or a car lacking AboutCar, ends the purchase before the player is
        // seated.
        if (carNew == null) return false;
        AboutCar carInfo = carNew.GetComponent<AboutCar>();
        if (carInfo == null) return false;
        PlCtrl.I.CarControl.ForceSeatInVehicle(carInfo);
        UI.Active(false);
        return false;
	}

	protected override void Init()
	{
		Type = ShopType.CARS;
		WelcomeMessage = StaticData.RUL ? "ВЫ ХОТИТЕ ЗАЙТИ В АВТОМАГАЗИН?" : "DO YOU WANT TO ENTER CARS SHOP?";
		statusMessage = new[] { StaticData.RUL ? "Недоступно" : "Unavailable", string.Empty, StaticData.RUL ? "Куплено" : "Bought", string.Empty };
		CtrlGoToBild.I.RegistryController(ObjectType.CARS_SHOP, this);
	}

	public ShopCar SelectModelWeaponByType(CategoryCar subType, CarsKinds type)
	{
		// Both enums are cast to int for the shared SelectItem lookup.
		return SelectItem((int) subType, (int) type);
	}
}
