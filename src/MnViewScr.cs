/*
 * Holds inspector references to shop item UI: buy buttons for money and gems, price texts, item
 * navigation and images.
 */
using UnityEngine;
using UnityEngine.UI;

public class MnViewScr : MonoBehaviour {
	[Header("General UI:")]
	public Button BuyMoneyButton;
	public Button BuyGemsButton;
	public Text PriceMoneyText;
	public Text PriceGemsText;
	public Button NextItemButton,PrevItemButton;
	public Image ItemImage;
	public Image ButtonBackground;
    public Image ButtonIcon;
}
