using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop window: shows the store's welcome text and categories, one item of the chosen
/// category at a time with its preview, price or status text, and buys it for money.
/// </summary>
public class SetUIShopNhouse : MonoBehaviour {
    #region FIELDS
    public ContainerUI Container;
    public Text WelcomeText;
    public SetUIShopContN[] Categories;
    public Sprite ActiveCategorySprite;
    public Sprite DeactiveCategorySprite;

    private IStore store;
    private DataCategory[] categoriesData;
    private Int32 currentCategory;
    private Int32 currentItem;
    private IShopModel currentModel;
    private GameObject preview;
    #endregion

    #region TEMPLATE METHODS
    private void Awake() {
        for (Int32 i = 0; i < Categories.Length; i++) {
            Categories[i].Init(ActiveCategorySprite, DeactiveCategorySprite);
            Button button = Categories[i].Button.GetComponent<Button>();
            if (button != null) {
                Int32 index = i;
                button.onClick.AddListener(() => SelectCategory(index));
            }
        }
        Container.NextItemButton.onClick.AddListener(NextItem);
        Container.PrevItemButton.onClick.AddListener(PrevItem);
        Container.BuyButton.onClick.AddListener(Buy);
        Button back = Container.BackButton.GetComponent<Button>();
        if (back != null) {
            back.onClick.AddListener(() => Active(false));
        }
    }
    #endregion

    #region BASE METHODS
    /// <summary>
    /// Opens the window on the first category of the store. Categories beyond the number of
    /// category buttons are not shown.
    /// </summary>
    public void SetStore(IStore store, ISelectionCategoryItems selection) {
        Active(true);
        this.store = store;
        WelcomeText.text = store.WelcomeMessage;

        categoriesData = selection.GetCategories();
        for (Int32 i = 0; i < Categories.Length; i++) {
            if (i < categoriesData.Length) {
                Categories[i].Set(categoriesData[i]);
            } else {
                Categories[i].Active(false);
            }
        }
        SelectCategory(0);
    }

    /// <summary>
    /// Closing removes the item preview and forgets the shown item.
    /// </summary>
    public void Active(Boolean state) {
        Container.Active(state);
        if (!state) {
            RemovePreview();
            currentModel = null;
        }
    }
    #endregion

    #region CLASS METHODS
    private void SelectCategory(Int32 index) {
        currentCategory = index;
        currentItem = 0;
        for (Int32 i = 0; i < Categories.Length; i++) {
            Categories[i].SetActiveSprite(i == index);
        }
        ShowItem();
    }

    /// <summary>
    /// With no category or an empty one the item panel is hidden.
    /// </summary>
    private void ShowItem() {
        RemovePreview();
        currentModel = null;
        Container.MoneyText.text = PlCtrl.I.ControlMoney.Money.ToString();

        if (currentCategory >= categoriesData.Length || categoriesData[currentCategory].Types.Length == 0) {
            Container.ItemPanel.SetActive(false);
            return;
        }
        Container.ItemPanel.SetActive(true);

        DataCategory category = categoriesData[currentCategory];
        currentModel = store.GetShopModel(category.ID, category.Types[currentItem]);
        Model model = currentModel.GetModel;
        Container.ItemNameText.text = model.Name;
        Container.ItemsNumbersText.text = (currentItem + 1) + "/" + category.Types.Length;

        if (CamViewScrN.I) {
            preview = model.GetObject();
            CamViewScrN.I.Set(preview);
        }
        ShowStatus();
    }

    /// <summary>
    /// The store's text for the status is shown in place of the price; an empty text shows the
    /// price. Only an item that can be bought leaves the buy button clickable.
    /// </summary>
    private void ShowStatus() {
        StatusModelShop status = currentModel.GetStatus(CurrencyType.Money);
        String message = store.StatusMessage(status);
        Container.PriceItemText.text = message.Length > 0 ? message : currentModel.GetPrice(CurrencyType.Money).ToString();
        Container.LockItemImage.enabled = status == StatusModelShop.Unavailable;
        Container.BuyButton.interactable = status == StatusModelShop.CanBuy;
        Container.MoneyText.text = PlCtrl.I.ControlMoney.Money.ToString();
    }

    private void NextItem() {
        if (currentModel == null) {
            return;
        }
        currentItem = (currentItem + 1) % categoriesData[currentCategory].Types.Length;
        ShowItem();
    }

    private void PrevItem() {
        if (currentModel == null) {
            return;
        }
        Int32 count = categoriesData[currentCategory].Types.Length;
        currentItem = (currentItem + count - 1) % count;
        ShowItem();
    }

    /// <summary>
    /// The car shop closes the window on a purchase, so the status is only refreshed while an item
    /// is still shown.
    /// </summary>
    private void Buy() {
        if (currentModel == null) {
            return;
        }
        currentModel.Buy(CurrencyType.Money);
        if (currentModel != null) {
            ShowStatus();
        }
    }

    private void RemovePreview() {
        if (preview != null) {
            Destroy(preview);
            preview = null;
        }
        if (CamViewScrN.I) {
            CamViewScrN.I.Active(false);
        }
    }
    #endregion
}
