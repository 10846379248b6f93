using UnityEngine;

public class BBBB
{
    public int K;
}

public class GameMenu : MonoBehaviour
{
    /// <summary>
    /// Экземпляр главного игрового экрана
    /// </summary>
    public static GameMenu Instance;

    /// <summary>
    /// Игровая камера для UI
    /// </summary>
    public static Camera UICamera;
    
    /// <summary>
    /// Игровое окно
    /// </summary>
    public UIGamePanel GamePanel;

    public UIPausePanel PausePanel;

    /// <summary>
    /// External Links in Inspector!!
    /// </summary>
    [HideInInspector]
    public RectTransform CanvasRoot;

    [HideInInspector]
    public Canvas Canvas;

    public RectTransform ParentTakenMoneyView;

    /// <summary>
    /// Reparents a money view under ParentTakenMoneyView. A null argument is ignored.
    /// </summary>
    public void SetParentTakenMoneyView(RectTransform obj)
    {
        if (obj == null)
        {
            return;
        }
        obj.SetParent(ParentTakenMoneyView);
        // Resets the scale after reparenting, because SetParent keeps world scale by default and
        // the canvas scale would otherwise distort the view.
        obj.localScale = TransEx.V3One;
    }

    private void Awake()
    {
        // Sets the static instance and camera in Awake so other scripts can use them from their
        // own Start.
        Instance = this;
        // Canvas must be assigned before Awake, since it is hidden in the Inspector.
        UICamera = Canvas.worldCamera;
    }

    private void Start()
    {
        GamePanel.Init();
        PausePanel.Init();
    }

    public void OnMenu()
    {
        // Player data is saved before the scene load is requested.
        StaticData.SavePlayerData();
        SceneLoadAnalytics.SceneLoad(1);
    }
}
