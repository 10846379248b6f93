/*
 * Holds the single model an item window displays.
 */
using UnityEngine.UI;

public class UIDataItemsWindow {
    public Model Item;

}
