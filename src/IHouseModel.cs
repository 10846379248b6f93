/// <summary>
/// An owned item kept in the home storage.
/// </summary>
public interface IHouseModel {
    Model GetModel { get; }
}
