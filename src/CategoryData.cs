/// <summary>
/// Information about one category of a controller, kept by category ID.
/// </summary>
public class CategoryData {
}
