/// <summary>
/// One section of the home storage (clothes, weapons).
/// </summary>
public interface IHouseElement {
}
