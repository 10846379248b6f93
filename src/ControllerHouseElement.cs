/*
 * Generic base for house screens, built on ControllerSelection. It turns the category list into
 * DataCategory views for the UI, returns models as IHouseModel, and maps a house status to a text
 * from statusMessage. Availability is a 0/1 integer that CheckAvailable recomputes from whether
 * any category holds models.
 */
using System;

public abstract class ControllerHouseElement<T, T2> : ControllerSelection<T, T2>, IHouseElement
                                                    where T : TemplateCategory<T2>
                                                    where T2 : Model, IHouseModel {

    #region FIELDS
    public HouseElementType HouseType;
    public Int32 Available;
    protected String[] statusMessage;
    #endregion
    #region TEMPLATE METHODS
    protected ControllerHouseElement() { }
    #endregion

    #region BASE METHODS
    public Boolean IsAvailable { get { return Available == 1; } }

    public override DataCategory[] GetCategories() {
        T cat;
        DataCategory tempEl;

        Int32 categoryCount = categories.Count;
        DataCategory[] views = new DataCategory[categoryCount];

        // Every category is listed, each written at its own index, so views keeps the order of
        // categories even though the loop runs backwards.
        for (Int32 categoryIndex = categories.Count - 1; categoryIndex >= 0; categoryIndex--) {
            cat = categories[categoryIndex];

            // Available is always true here, unlike the shop version, so house categories are
            // never shown locked.
            tempEl = new DataCategory() {
                Name = cat.Name,
                ID = cat.ID,
                Available = true
            };

            Int32 itemCount = cat.Models.Count;
            tempEl.Types = new Int32[itemCount];

            for (Int32 i = itemCount - 1; i >= 0; i--) {
                tempEl.Types[i] = cat.Models[i].ID;
            }

            views[categoryIndex] = tempEl;
        }
        return views;
    }

    public String Name { get; set; }

    public IHouseModel GetHouseModel(Int32 category, Int32 id) {
        return SelectItem(category, id);
    }

    #region IHouseManager implementation
    /// <summary>
    /// The status enum's integer value is the index, so statusMessage needs an entry for every
    /// status that gets asked for.
    /// </summary>
    public String StatusMessage(StatusModelHouse status) { return statusMessage[(Int32)status]; }
    public HouseElementType GetHouseType() {
        return HouseType;
    }
    #endregion

    #endregion

    #region CLASS METHODS
    /// <summary>
    /// Becomes 1 once any category has at least one model; with no categories, or all of them
    /// empty, it stays 0.
    /// </summary>
    protected void CheckAvailable() {
        Available = 0;
        for (Int32 i = categories.Count - 1; i >= 0; i--) {
            if (categories[i].Models.Count > 0) {
                Available = 1;
                break;
            }
        }
    }
    #endregion
}
