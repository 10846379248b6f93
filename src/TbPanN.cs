/*
 * Tags a tab panel with the CategoryType it displays.
 */
using UnityEngine;

public class TbPanN : MonoBehaviour
{
    public CategoryType PanelType;
}
