/*
 * Plain data passed to the UI: a list of categories, each with a name, an ID, model IDs and an
 * availability flag.
 */
using System;
using UnityEngine.UI;

public class UIDataCategoriesWindow {

    public DataCategory[] Categories;
}
public class DataCategory {
    public String Name;
    public Int32 ID;
    /// <summary>
    /// IDs of the category's models, in list order.
    /// </summary>
    public Int32[] Types;
    public Boolean Available;
}
