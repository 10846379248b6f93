/*
 * Defines a MonoBehaviour that holds only a private constant of five visible categories.
 */
using UnityEngine;


public class WrapuiScrN : MonoBehaviour
{
	private const int CATEGORIES_VISIBLE = 5;
}
