/*
 * Holds the scene references for a shop screen. These are tab buttons for weapons, cars and
 * clothes, the money display, a scrollable list of categories, controls for browsing and buying
 * items, and a panel of stat sliders.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ContainerUI : IPanelElementUI {
  #region SetUIElements
  [Header("Top line")]
  public GameObject TopButtonsPanel;
  public Button WeaponsButton;
  public Button CarsButton;
  public Button ClothesButton;
  public SelItByOnclickN[] ButtonForegrounds;

  [Header("Top buttons")]
  public GameObject ReloadButton;
  public GameObject BackButton;

  [Header("Money panel")]
  public GameObject MoneyPanel;
  public Text MoneyText;
  public Image ValutIconImage;

  [Header("Scrollrect panel")]
  public GameObject CategoriesPanel;
  public ScrollRect CategoriesScrollRect;
  public RectTransform CategoriesContentRect;
  public Text[] CategoriesNameStrings;
  public Button[] CategoriesButtons;
  public Image[] CategoriesLockImages;
  public GameObject PrevCategoryButton;
  public GameObject NextCategoryButton;

  [Header("Generate scrollrect prefab")]
  public GameObject CategoryPrefabButton;
  /// <summary>
  /// Filled with category entries at runtime; Awake starts it empty.
  /// </summary>
  public List<CatContNN> CategoriesContainers;

  [Header("Item panel")]
  public GameObject ItemPanel;
  public Button PrevItemButton;
  public Button NextItemButton;
  public Text ItemsNumbersText;
  public Text ItemNameText;
  public Image LockItemImage;
  //adds
  public GameObject AddsInfoContainer;
  public Text AddsInfoText;
  public Image AddsInfoImage;
  public Text CurrentSlotText;
  public Button SeatToCarButton;
  public Button DressClothesButton;
  public Text ClothesButtonText;

  [Header("Buy item button")]
  public Button BuyButton;
  public Text PriceItemText;
  public Image CoinsIcon;
  public Image ValutIcon;

  [Header("Stats panel")]
  public GameObject StatsPanel;
  public Text[] StatsHeaders;
  public Slider[] StatsSliders;

  [Header("Test: Sprites")]
  public Sprite[] IconsForButton;

  /// <summary>
  /// Replaces CategoriesContainers with a new empty list, dropping anything assigned in the
  /// Inspector. When ClothesButtonText is not assigned, it is looked up among DressClothesButton's
  /// children, so DressClothesButton must then be set.
  /// </summary>
  private void Awake()
  {
      CategoriesContainers = new List<CatContNN>();
      if (!ClothesButtonText)
      {
          ClothesButtonText = DressClothesButton.GetComponentInChildren<Text>();
      }
  }
  #endregion
}
