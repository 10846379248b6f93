/// <summary>
/// A controller that steps through the items of a category.
/// </summary>
public interface IController {
}
