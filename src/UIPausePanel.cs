/*
 * Keeps a static reference to the pause panel and coordinates its child IPanelElementUI elements.
 * Init numbers the children by index, hides them and subscribes ShowPausePanel to each one's
 * OnActive. Opening an element closes the previously open one, while the panel's visibility, the
 * game pause and the Activity event change only when the shown state actually flips.
 */
using UnityEngine;

public class UIPausePanel : MonoBehaviour
{
    #region Statics

    public static UIPausePanel I;

    #endregion
    #region Events
    /// <summary>
    /// Только это событие нужно обрабатывать для всех элементов панели паузы.
    /// Остальные должны подпадать либо на основную паузу либо на отдельные события
    /// которые активируются в самих UI
    /// </summary>
    public event System.Action<int, bool> Activity;
    #endregion

    #region PrivateVariables
    private IPanelElementUI[] Elements;
    private bool isActive;
    private bool isInit;
    #endregion

    #region Properties
    public int GetActiveElement
    {
        get { return activeElement; }
    }
    #endregion

    #region Initilaization
    private void Awake()
    {
        if (!isInit) Init();
    }
    #endregion

    #region PrivateMethods

    private bool IsEnable;
    private int activeElement = -1;
    /// <summary>
    /// Показать или скрыть панель паузы
    /// </summary>
    /// <param name="id">Номер элемента панели</param>
    /// <param name="state">Показать = true, Скрыть = false</param>
    private void ShowPausePanel(int id, bool state)
    {
        // Only a different, in-range element is closed, and only when something opens; a closing
        // report never closes anything else.
        if (activeElement != id && activeElement > -1 && state && activeElement < Elements.Length) Elements[activeElement].Active(false);
        activeElement = state ? id : -1;
        // Example: element 2 is open and element 4 opens, so 2 is closed and activeElement becomes
        // 4, and the method returns here without pausing again.
        if (IsEnable == state) return;//Если состояние панели такое же какое пришло то здесь заканчиваем
        IsEnable = state;
        if (gameObject.activeSelf != state) gameObject.SetActive(state);
        GameController.Pause(state);
        if (Activity != null) Activity(id, IsEnable);
    }
    #endregion
    #region PublicMethods
    public void ActivePanelByID(int id, bool status)
    {
        // -1, the "none" value of activeElement, is ignored, as are ids past the end.
        if (id != -1 && id < Elements.Length) Elements[id].Active(status);
    }

    /// <summary>
    /// Включить или отключить обработчики событий
    /// </summary>
    /// <param name="state"></param>
    private void Active(bool state)
    {
        // Prevents subscribing ShowPausePanel twice to the same element.
        if (isActive == state) return;
        isActive = state;
        if (isActive)
        {
            for (int i = 0; i < Elements.Length; i++)
                Elements[i].OnActive += ShowPausePanel;
        }
        else
        {
            for (int i = 0; i < Elements.Length; i++)
                Elements[i].OnActive -= ShowPausePanel;
        }
    }
    /// <summary>
    /// Отдельно из вне мы не вызываем, указатель статический в сцене все уже подгружено для эффективности
    /// </summary>
    public void Init()
    {
        isInit = true;
        I = this;
        gameObject.SetActive(true);
        // Leaves the panel hidden whatever its scene state; ShowPausePanel shows it again.
        gameObject.SetActive(false);
        // true is needed because the panel was just deactivated.
        Elements = GetComponentsInChildren<IPanelElementUI>(true);
        for (int i = 0; i < Elements.Length; i++)
        {
            // This index is the id that ShowPausePanel and ActivePanelByID use.
            Elements[i].ID = i;
            Elements[i].Active(false);
        }
        Active(true);
    }
    #endregion
}
