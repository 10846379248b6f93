/*
 * Keeps one pooled UI arrow for each registered target and moves it every LateUpdate relative to
 * ViewCam. Targets and their arrows are paired in node objects. Adding a target takes an arrow
 * from MiniPullCheckArrow, and Remove and Clear give arrows back. A target on screen gets an arrow
 * just above it; an off-screen target gets an arrow pushed out from the screen centre and turned
 * toward it. Pausing hides the arrows in use through the pause panel's Activity event.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Скрипт для отображения маркера определенного объекта
/// </summary>
[RequireComponent(typeof(MiniPullCheckArrow))]
public class CheckPointArrow : MonoBehaviour
{
    /// <summary>
    /// Статик
    /// </summary>
    public static CheckPointArrow Instance;
    public Camera ViewCam;
    /// <summary>
    /// Shared scratch slot, reused by Remove and ArrowPositioning.
    /// </summary>
    private NodeCheckPointArrow node;
    private Vector3 relPos, dirLocal;
    private MiniPullCheckArrow pullArrow;
    List<NodeCheckPointArrow> targets = new List<NodeCheckPointArrow>();

    public void AddTarget(Transform target)
    {
        targets.Add(new NodeCheckPointArrow()
        {
            Target = target,
            Obj = pullArrow.Get(),
            Offset = Vector3.zero
        });
    }
    public void AddTarget(Transform target, Vector3 offset)
    {
        targets.Add(new NodeCheckPointArrow()
        {
            Target = target,
            Obj = pullArrow.Get(),
            Offset = offset
        });
    }
    public void Remove(Transform target)
    {
        for (int i = 0; i < targets.Count; i++)
        {
            node = targets[i];
            // Every node of the target is removed; i-- keeps the next node from being skipped.
            if (node.Target == target)
            {
                pullArrow.Return(node.Obj);
                targets.Remove(node);
                i--;
            }
        }
    }
    public void InActive()
    {
        pullArrow.ActivityUsedArrows(false);
    }
    public void Active()
    {
        pullArrow.ActivityUsedArrows(true);
    }
    public void Clear()
    {
        targets.Clear();
        pullArrow.ClearAll();
    }

    #region MonoBehaviour
    void Awake()
    {
        Instance = this;
        pullArrow = GetComponent<MiniPullCheckArrow>();
    }
    void Start()
    {
        // UIPausePanel.I must be set before this Start runs.
        UIPausePanel.I.Activity += OnActivityPause;
    }
    /// <summary>
    /// A true status means paused, so the arrows are hidden.
    /// </summary>
    void OnActivityPause(int id, bool status)
    {
        if(status)
            InActive();
        else
            Active();
    }
    void LateUpdate()
    {
        if(ViewCam != null && ViewCam.isActiveAndEnabled)
            ArrowPositioning();
    }

    void ArrowPositioning()
    {
        Transform tr = ViewCam.transform;
        Vector3 trPos = tr.position;
        for (int i = 0; i < targets.Count; i++)
        {
            node = targets[i];
            if (node.Target != null && node.Obj != null)
            {
                // Screen point of the target plus its offset; the visibility test below also
                // requires a positive z, which means the point is in front of the camera.
                relPos = ViewCam.WorldToScreenPoint(node.Target.position + node.Offset);
                //Если видно объект
                if (relPos.x < Screen.width && relPos.x > 0 && relPos.y < Screen.height && relPos.y > 0 && relPos.z > 0)
                {
                    // On screen the arrow sits half its height above the point, with x kept 25 px
                    // from the side edges; on a 1920 px wide screen, an x of 10 becomes 25.
                    node.Obj.position = new Vector2(Mathf.Clamp(relPos.x, 25, Screen.width - 25), relPos.y + node.Obj.sizeDelta.y / 2);
                    node.Obj.rotation = Quaternion.Euler(0, 0, 180);
                }
                else
                {
                    // Off screen, the direction is taken in camera space, so the rotation below
                    // turns the arrow toward where the target lies relative to the view.
                    relPos = tr.InverseTransformDirection(node.Target.position - trPos);
                    // The arrow is placed 500 px from the screen centre along its current up axis,
                    // then clamped 50 px inside the edges.
                    dirLocal = new Vector3(Screen.width / 2f, Screen.height / 2f, 0) + node.Obj.up * 500;
                    node.Obj.rotation = Quaternion.LookRotation(Vector3.forward, relPos);
                    node.Obj.position = new Vector2(Mathf.Clamp(dirLocal.x, 50, Screen.width - 50), Mathf.Clamp(dirLocal.y, 50, Screen.height - 50));
                }
            }
            else
            {
                // Nodes whose target or arrow is gone are dropped, and i-- keeps the next node
                // from being skipped.
                targets.RemoveAt(i);
                i--;
            }
        }
    }
    #endregion

    #region Help Structs
    class NodeCheckPointArrow
    {
        public Transform Target;
        public RectTransform Obj;
        public Vector3 Offset;
    }
    #endregion

}
