/*
 * Binds a category button to a category ID. A non-negative ID gets the click listener, which has
 * an empty body; a negative ID, such as the default -1, leaves the button with no listener.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CatContNN : MonoBehaviour
    {
        public Button CategoryButton;
        public GameObject LockObject;
        public RectTransform selfRect;
        public Text CategoryNameText;
        private int categoryID = -1;

        public void SetCategoryNumber(int catID)
        {
            categoryID = catID;
            CategoryButton.onClick.RemoveAllListeners();
            if (categoryID >=0 )
            {
                CategoryButton.onClick.AddListener(ButtonClick);
            }
        }

        private void ButtonClick()
        {
        }    
    }
