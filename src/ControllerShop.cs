/*
 * Generic base for shops. Start runs each serialized category's Init, then the subclass's Init.
 * GetCategories builds DataCategory views that hold only visible categories and, within each, only
 * the IDs of visible models. ActiveByID stores the chosen ID and gives this object to the UI as
 * both the store and the interactive building. GetShopModel is served by the base SelectItem.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class ControllerShop<T, T2> : ControllerSelection<T, T2>, IStore, IBuildingInteractive
                                                    where T : TemplateCategory<T2>
                                                    where T2 : Model, IShopModel {
    #region FIELDS
    public SetUIShopNhouse UI;
    protected string[] statusMessage;
    // тут берется значение как вручную выбранного, так и последнего открытого элемента
    protected Int32 currentID;

    #endregion

    protected ControllerShop() { }

    #region TEMPLATE METHODS
    protected abstract void Init();
    #endregion

    #region BASE METHODS

    #region IStore

    #region ICategorizedElement
    // изначальное значение при открытии текущего здания
    public ShopType Type { get; set; }
    /// <summary>
    /// Type's integer value is the index into SpriteData.I.Shops, so that array needs an entry for
    /// every ShopType used.
    /// </summary>
    public Sprite Icon { get { return SpriteData.I.Shops[(Int32)Type]; } }
    #endregion

    #region IUIManagableElement
    public override DataCategory[] GetCategories() {
        List<T2> items;
        T category;
        T2 item;
        DataCategory tempEl;

        Int32 itemIndex;
        Int32 counter = 0;

        // This first pass counts visible categories so the result array can be sized exactly.
        for (Int32 i = categories.Count - 1; i >= 0; i--) {
            if (categories[i].Visible == 1) {
                counter++;
            }
        }

        DataCategory[] views = new DataCategory[counter];

        // viewIndex starts at the last slot and moves down only on visible categories, so relative
        // order is kept; categories A (visible), B (hidden), C (visible) give views [A, C].
        for (Int32 viewIndex = counter - 1, i = categories.Count - 1; i >= 0; i--) {
            category = categories[i];
            if (category.Visible != 1) {
                continue;
            }

            // A visible category that is unavailable is still listed, with Available false, so the
            // UI can show it locked.
            tempEl = new DataCategory() {
                Name = category.Name,
                ID = category.ID,
                Available = (category.Available == 1)
            };

            Int32 itemCount;

            // Counts the visible models so Types is sized exactly before it is filled.
            for (itemCount = 0, items = category.Models, itemIndex = items.Count - 1; itemIndex >= 0; itemIndex--) {
                if (items[itemIndex].Visible == 1) {
                    itemCount++;
                }
            }
            tempEl.Types = new Int32[itemCount];

            // Fills from the end, so visible items keep their order in the itemCount-sized array.
            itemIndex = items.Count - 1;

            Int32 j = itemCount - 1;
            for (; itemIndex >= 0; itemIndex--) {
                item = items[itemIndex];
                if (item.Visible != 1) {
                    continue;
                }

                tempEl.Types[j--] = item.ID;
            }

            views[viewIndex--] = tempEl;
        }
        return views;
    }
    #endregion

    #region IShop
    //Сообщение-приветствие: отображается в верху окна
    public String WelcomeMessage { get; set; }
    #endregion
    #endregion

    #region IBuildingElement
    public void ActiveByID(Int32 ID) {
        this.currentID = ID;
        UI.SetStore(this, this);
    }
    #endregion

    public IShopModel GetShopModel(Int32 category, Int32 id) {
        return SelectItem(category, id);
    }

    #region IShopManager implementation
    /// <summary>
    /// The status enum's integer value is the index into statusMessage.
    /// </summary>
    public String StatusMessage(StatusModelShop status) { return statusMessage[(Int32)status]; }
    #endregion
    #endregion

    #region CLASS METHODS
    /// <summary>
    /// The subclass Init runs only after every category has run its own Init.
    /// </summary>
    private void Start() {
        for (Int32 i = categories.Count - 1; i >= 0; i--) {
            categories[i].Init();
        }

        Init();
    }
    #endregion
}
