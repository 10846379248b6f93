/*
 * Holds a UI element reference, while Start, Update and Show do nothing.
 */
using UnityEngine;

public class NMMCtrlN : MonoBehaviour
{
  #region Переменные

  public GameObject UIElement;

  #endregion
  #region Функции Unity

  void Start()
  {
  }

  void Update()
  {
  }

  #endregion
  #region Наши функции

  public void Show(bool state)
  {
  }

  #endregion
}
