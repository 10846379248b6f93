/// <summary>
/// A set of categorized items that the shop and home windows list.
/// </summary>
public interface ISelectionCategoryItems {
    DataCategory[] GetCategories();
}
