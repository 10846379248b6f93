/*
 * Keeps a list of selectable elements so that at most one shows its foreground. Each added
 * element's ActivateEvent highlights that element and clears the rest, and SetElementByPosition
 * does the same by index.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using System.Collections.Generic;

public class ForegroundController {
  private List<SelItByOnclickN> elementsList;

  private void Awake()
  {
    Init();
  }

  /// <summary>
  /// Creates the list, so it has to run before AddElement or any other call.
  /// </summary>
  public void Init()
  {
    elementsList = new List<SelItByOnclickN>();
  }

  public void AddElement(SelItByOnclickN element)
  {
    // Null and already-added elements are ignored, so each one subscribes only once.
    if (element && !elementsList.Contains(element))
    {
      elementsList.Add(element);
      element.ActivateEvent += SetElements;
    }
  }
  public void SetElements(SelItByOnclickN element)
  {
    foreach (var el in elementsList)
    {
      el.SetForeground(el.Equals(element));
    }
  }

  public  void SetElementByPosition(int pos)
  {
    // A position of -1 clears every element; an index at or past the count changes nothing.
    if (elementsList.Count > pos)
    {
      SelItByOnclickN currentElement = (pos == -1) ? null : elementsList[pos];
      foreach (var el in elementsList)
      {
        if (pos == -1)
        {
          el.SetForeground(false);
        }
        else
        {
          el.SetForeground(el.Equals(currentElement));
        }
      }
    }

  }

}
