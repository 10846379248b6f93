/*
 * Shows a house banner prefab over the game menu on some calls, pausing play and hiding the
 * network banner. The tap and close handlers remove it, restore the saved network-banner flag and
 * resume time, so ShowBanner must run before Close. The image is chosen from resources by the
 * Russian-language flag.
 */
using UnityEngine;
using UnityEngine.UI;
using Advertising;

/// <summary>
/// Контроллер банера - показывает собственный банер из ресурсов поверх меню и ставит игру на паузу
/// </summary>
public class BannerController : MonoBehaviour
{

    #region  Variables
    // static
    public static BannerController Instance;

    // public
    /// <summary>
    /// URL, открываемый по нажатию на банер
    /// </summary>
    public string TargetURL;
    /// <summary>
    /// Show cycle length: 2 shows the banner on every second ShowBanner call, and 1 shows it on
    /// every call.
    /// </summary>
    public int frequency = 2;

    // private
    private int showCounter;
    bool networkBannerWasOn;
    GameObject GO;
    #endregion Variables



    #region  Monobeh
    void Awake()
    {
        // Only the first instance registers; later ones remove just this component, not their
        // GameObject.
        if (Instance == null){
            Instance = this;
        } else{
            Destroy(this);
            return;
        }
    }

    #endregion Monobeh



    #region  Functions
    
    /// <summary>
    /// Запуск банера
    /// Банер создается в контайнере GameMenu
    /// Структура банера
    ///     [маска Banner]
    ///         [картинка Button для выхода] - без дочерних элементов
    /// Банер загружается из ресурсов, добавляется в контайнер и иниализируется на время работы
    /// </summary>
    /// <returns>
    /// false - если банер не был создан и НЕ был запущен
    /// true - если баннер ЗАпущен
    /// </returns>
    public bool ShowBanner()
    {
        if (GameMenu.Instance != null && GameMenu.Instance.CanvasRoot != null)
        {
            if (showCounter != 0){
                // Skipped calls advance the counter too. With frequency 2, call one shows (0 to
                // 1), call two is skipped (1 to 0) and call three shows. A failed creation leaves
                // the counter at 0, so the next call tries again.
                showCounter = (showCounter + 1) % frequency;
                return false;
            }

            // switch region RUS (RU) or Others (EN)
            string Region = (StaticData.RUL ? "RU" : "EN");

            // Create banner
            GO = Instantiate(Resources.Load("Banners/Banner") as GameObject);
            // targeting Prefab canvas = Sprites
            Sprite imageBanner = Resources.Load<Sprite>("Banners/" + Region);

            // init banner
            if (GO != null && imageBanner != null)
            {
                RectTransform rt = GO.GetComponent<RectTransform>();
                if (rt != null)
                {
                    showCounter = (showCounter + 1) % frequency;
                    
                    rt.GetChild(0).GetComponent<Image>().sprite = imageBanner;
                    // Parenting and then zeroing anchors and size stretches the banner over the
                    // whole canvas.
                    rt.SetParent(GameMenu.Instance.CanvasRoot);
                    Vector2 zero = Vector2.zero;
                    Vector2 one = Vector2.one;

                    rt.position = zero;
                    rt.anchoredPosition = zero;
                    rt.localScale = one;
                    rt.anchorMax = one;
                    rt.anchorMin = zero;
                    rt.sizeDelta = zero;

                    // Saved before hiding so Close can bring the network banner back.
                    networkBannerWasOn = AdCernel.IsBanner;
                    AdCernel.IsBanner = false;
                    AdCernel.HideAd();


                    // Zero time scale pauses time-based play until Close sets it back to 1.
                    Time.timeScale = 0f;
                    UserAnalytics.PushMessageSent("Manual banner: WAS SHOW");
                    return true;
                }
                else
                {
                    EditorDebugError.AnyError(this.GetType(), "Manual banner: Prefab is bad", true);
                }
            }
            else
            {
                // Removes an instance whose sprite failed to load, so no empty banner stays on
                // screen.
                if (GO != null)
                {
                    Destroy(GO);
                }
                EditorDebugError.AnyError(this.GetType(), "Manual banner: Banner not was created", true);
            }
        }
        else
        {
            EditorDebugError.AnyError(this.GetType(), "Manual banner: Canvas not found", true);
        }
        return false;
    }

    public void URLOpen()
    {

        if (!string.IsNullOrEmpty(TargetURL))
        {
            UserAnalytics.PushMessageSent("Manual banner: WAS Clicked");
            Application.OpenURL(TargetURL);
        }
        Close();
    }

    public void Close()
    {
        if (GO != null)
        {
            Destroy(GO);
        }
        // The network banner is shown again only if it was on before ShowBanner.
        AdCernel.IsBanner = networkBannerWasOn;
        if (networkBannerWasOn)
        {
            AdCernel.ShowBanner();
        }

        Time.timeScale = 1;
    }
    #endregion Functions
}
