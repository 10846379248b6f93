/*
 * Checks internet reachability at startup and then every PeriodCheckAccessInternet seconds. It
 * initializes the ad core with the Appodeal key whenever the connection comes back, and warns the
 * player once the connection has stayed lost long enough.
 */
using UnityEngine;
using Advertising;

/// <summary>
/// Инициализатор рекламного ядра
/// </summary>
public class InitAdCernel : MonoBehaviour
{

    #region  Variables
    /// <summary>
    /// Ключ для APPODEAL
    /// </summary>
    public string AppodealKey;


    public float defaultTimeForMessage = 120; // Время в секундах - время для слива сообщения о том что интернет отключен

    private bool access;

    public float PeriodCheckAccessInternet = 30;
    private float timerForMessage;
    #endregion Variables



    #region  Monobeh

    void Awake()
    {

        AccessInternet();
        InvokeRepeating("AccessInternet", PeriodCheckAccessInternet, PeriodCheckAccessInternet);
    }

    void AccessInternet()
    {
        NetworkReachability reachability = Application.internetReachability;
        // The access flag makes initialization fire on each offline-to-online change, not on every
        // check.
        if (!access)
        {
            if (reachability != NetworkReachability.NotReachable)
            {
                access = true;
                timerForMessage = 0;
                // Инициализация рекламного ядра 
                AdCernel.InitAd(AppodealKey);
            }
        }
        else
        {
            if (reachability == NetworkReachability.NotReachable)
            {
                access = false;
            }
        }

        if (reachability == NetworkReachability.NotReachable)
        {
            // Each offline check adds one period. With the defaults of 30 and 120, and counting
            // the Awake check, the fourth consecutive offline check (about 90 seconds in) reaches
            // 120 and shows the message, after which the count restarts. The 0.1 slack tolerates
            // float rounding in the sum.
            timerForMessage += PeriodCheckAccessInternet;
            // Сообщение о потере интернета

            if (timerForMessage + 0.1f >= defaultTimeForMessage)
            {
                timerForMessage = 0;
                if (ControllerMessageForUser.I != null)
                {
                    ControllerMessageForUser.I.SetMessage(StaticData.RUL ? "Невозможно подключиться к Интернету" : "Unable to connect to the internet", TypeMessageForUser.MessageWithIcon);

                }
            }

        }
        else
        {
            timerForMessage = 0;
        }
    }
    #endregion Monobeh
}
