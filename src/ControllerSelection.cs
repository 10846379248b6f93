/*
 * Shared base for shop and house controllers. It keeps a serialized list of categories and looks
 * up a model by category ID and model ID, caching the last model found.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class ControllerSelection<T, T2> : MonoBehaviour, ISelectionCategoryItems
                                                    where T : TemplateCategory<T2>
                                                    where T2 : Model {
    #region FIELDS
    [SerializeField] protected List<T> categories;
    protected T2 cacheModel;
    #endregion

    protected ControllerSelection() { }

    #region BASE METHODS
    public abstract DataCategory[] GetCategories();

    public Model GetItem(Int32 category, Int32 id) {
        return SelectItem(category, id);
    }


    public virtual T2 SelectItem(Int32 category, Int32 id) {
        // The cache check compares only the model ID, so a hit returns the cached model whatever
        // category is passed.
        if (cacheModel != null && cacheModel.ID == id) {
            return cacheModel;
        }

        for (Int32 i = categories.Count - 1; i >= 0; i--) {
            if (categories[i].ID == category) {
                T cat = categories[i];
                for (Int32 j = cat.Models.Count - 1; j >= 0; j--) {
                    if (cat.Models[j].ID == id) {
                        cacheModel = cat.Models[j];
                        return cacheModel;
                    }
                }
                // Only the first category whose ID matches is searched; if that category lacks the
                // model, the loop stops and null is returned.
                break;
            }
        }
        return null;
    }
    #endregion
}
