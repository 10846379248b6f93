/*
 * Generic browser over items grouped by category ID. SetCategory accepts only an ID present in
 * ItemsList and otherwise falls back to -1, then resets to the first item. NextItem and PrevItem
 * step through Items with wraparound and raise SetCurrentItemEvent; an empty or missing category
 * raises SetEmptyCategoryEvent instead.
 */
using System.Collections.Generic;
using System;
using UnityEngine.Events;

public class Controller<T>:IController{
  public event UnityAction DisableControllerAction;
  public event UnityAction<T> SetCurrentItemEvent;
  public event UnityAction SetEmptyCategoryEvent;

  public Dictionary<int, List<T>> ItemsList;
  public Dictionary<int, CategoryData> CategoriesInfo;
  public T Current;
  public List<T> Items;

  private int cur = 0;
  private int categoryID = -1;

  public void Init()
  {
    OnChange();
  }

  void OnChange()
  {
    cur = 0;
    Current = default(T);
    if (categoryID != -1)
    {
      Items = ItemsList[categoryID];
      if(Items.Count > 0)
        SetCurrent();
      else if (SetEmptyCategoryEvent != null)
        SetEmptyCategoryEvent();
    }
    else
    {
      Items = null;
      if (SetEmptyCategoryEvent != null)
        SetEmptyCategoryEvent();
    }
  }

  public void NextItem()
  {
    cur++;
    // Wraps past the end back to the start: with 3 items, index 2 moves to 0, and PrevItem moves 0
    // to 2.
    if (cur >=Items.Count )
    {
      cur = 0;
    }
    SetCurrent();
  }

  public void PrevItem()
  {
    cur--;
    if (cur <0)
    {
      cur = Items.Count-1;
    }
    SetCurrent();
  }

  private void SetCurrent()
  {
    Current = Items[cur];
    if (SetCurrentItemEvent != null)
    {
      SetCurrentItemEvent(Current);
    }
  }

  public T GetCurrent()
  {
    // Falls back to the item at cur when Current is null.
    if (Current == null)
      Current = Items[cur];
    return (Current);
  }

  public Dictionary<int, CategoryData> GetCategoriesInfo()
  {
    return (CategoriesInfo);
  }

  public int GetItemsCount()
  {
    // -1 means no category is selected, which is distinct from an empty category (0).
    return (Items != null) ? Items.Count : -1;
  }

  public void SetCategory(int __categoryID = 0)
  {
    if (ItemsList != null)
    {
      categoryID = ( ItemsList.ContainsKey(__categoryID) ) ? __categoryID : -1;
      OnChange();
    }

  }

  public void Disable()
  {
    if(DisableControllerAction != null)
      DisableControllerAction();
  }

}
