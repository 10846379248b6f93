/// <summary>
/// An item of the shop's item models (cars, clothes and weapons) that can be bought.
/// </summary>
public interface IModel {
}
