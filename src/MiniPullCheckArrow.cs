/*
 * Pools the checkpoint arrows on the minimap. Get reuses a free arrow or creates one, Return hides
 * an arrow and frees it, and ActivityUsedArrows shows or hides every issued arrow at once.
 * Disabling the pool only hides the issued arrows, while destroying it destroys every arrow in
 * both lists.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Here is handled by the pull of elements type "arrows"
/// To get a new arrow - Get()
/// To return an arrow to a pool - Return()
/// ActivityUsedArrows() - Activates or deactivates the arrows that are issued
/// </summary>
public class MiniPullCheckArrow : MonoBehaviour
{
    [SerializeField]
    private RectTransform ParentArrows;
    [SerializeField]
    private Vector3 Scale = Vector3.one;

    private List<RectTransform> pullFreeArrows = new List<RectTransform>();
    private List<RectTransform> pullUsedArrows = new List<RectTransform>();


    public RectTransform Get()
    {
        RectTransform rt;
        if (pullFreeArrows.Count == 0)
        {
            // A new arrow is created only when none are free; it gets ParentArrows as its parent
            // and the Scale set here.
            var obj = Instantiate(PrefabsData.Get("CheckPointArrow"));
            rt = obj.GetComponent<RectTransform>();
            rt.SetParent(ParentArrows);
            rt.localScale = Scale;
        }
        else 
        {
            rt = pullFreeArrows[0];
            pullFreeArrows.RemoveAt(0);
        }

        rt.gameObject.SetActive(true);
        // Every issued arrow is tracked, so the pool can later hide or destroy it.
        pullUsedArrows.Add(rt);
        return rt;
    }

    public void Return(RectTransform rt)
    {
        rt.gameObject.SetActive(false);
        pullUsedArrows.Remove(rt);
        pullFreeArrows.Add(rt);
    }

    public void ActivityUsedArrows(bool state)
    {
        foreach (var item in pullUsedArrows) {
            // Skips entries whose object was already destroyed elsewhere while still listed.
            if (item != null) {
                item.gameObject.SetActive(state);
            }
        }
    }

    public void ClearAll()
    {
        for (int i = 0; i < pullUsedArrows.Count; i++) {
            if (pullUsedArrows[i] != null) {
                Destroy(pullUsedArrows[i].gameObject);
            }
        }

        for (int i = 0; i < pullFreeArrows.Count; i++) {
            if (pullFreeArrows[i] != null)
            {
                Destroy(pullFreeArrows[i].gameObject);
            }
        }

        // The lists are emptied after destruction, so Get never hands out a destroyed arrow.
        pullUsedArrows.Clear();
        pullFreeArrows.Clear();
    }

    void OnDisable()
    {
        // Arrows stay in the used list, so calling ActivityUsedArrows(true) later shows them
        // again.
        ActivityUsedArrows(false);
    }

    void OnDestroy()
    {
        ClearAll();
    }
}
