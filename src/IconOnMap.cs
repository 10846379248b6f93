/*
 * Wraps one minimap icon created from the "IconMiniMap" prefab, fetched by name from PrefabsData.
 * Init instantiates it and sets its Image sprite, and every other member acts on that instance.
 * Init must run first, because thisGO and Icon stay null until then.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconOnMap
{
    private RectTransform Icon;
    private GameObject thisGO;
    
    public void Show()
    {
        if (!thisGO.activeSelf)
        {
            thisGO.SetActive(true);
        }
    }

    public void Hide()
    {
        if (thisGO.activeSelf)
        {
            thisGO.SetActive(false);
        }
    }

    public GameObject GetGO()
    {
        return thisGO;
    }

    public void SetParent(RectTransform parent)
    {
        Icon.SetParent(parent);
        // Reset because SetParent keeps world scale by default, which changes localScale under a
        // scaled parent.
        Icon.localScale = Vector3.one;
    }

    public Vector3 Position
    {
        set
        {
            Icon.position = value;
        }
        get
        {
            return Icon.position;
        }
    }

    public Vector3 Rotation
    {
        set
        {
            Icon.eulerAngles = value;
        }
        get
        {
            return Icon.eulerAngles;
        }
    }
        
    public void Init(Sprite sprite)
    {
        thisGO = GameObject.Instantiate(PrefabsData.Get("IconMiniMap"));
        Icon = thisGO.GetComponent<RectTransform>();
        Icon.GetComponent<Image>().sprite = sprite;
    }
}
