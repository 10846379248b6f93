/*
 * Schedules one recurring local reminder on Android when the component wakes, then removes itself.
 * Texts come from the Russian or English set, chosen by system language. The period, signal kind
 * and realtime flag are passed to a Java receiver class.
 */
using UnityEngine;

/// <summary>
/// Локальные нотификации
/// </summary>
public class LocalNotifications : MonoBehaviour
{
    #region  Enumerables
    private enum TypeSignal
    {
        Lights,
        Vibrate,
        Lights_Vibrate
    }
    #endregion Enumerables



    #region  Variables
    // Public or SerializeField
    [SerializeField]
    private TypeSignal TypeSignalNotify;
    [SerializeField]
    private string[] RusTexts;
    [SerializeField]
    private string[] EngTexts;
    [SerializeField]
    private int PeriodNotifyInSeconds = 3600 * 12; // 12 час 
    // Множество локальных нотификаций напрямую связано с временем для их добавления - отсчет идет с момента запуска приложения
    [SerializeField]
    private bool RealtimeSend = true;
    #endregion Variables



    #region  Functions
    /// <summary>
    /// Maps the signal choice to the integer code the Java side takes: 0 for lights, 1 for vibrate,
    /// 2 for both.
    /// </summary>
    private int typeSignal()
    {
        int TS = 0;
        switch (TypeSignalNotify)
        {
            case TypeSignal.Lights:
                TS = 0;
                break;
            case TypeSignal.Vibrate:
                TS = 1;
                break;
            case TypeSignal.Lights_Vibrate:
                TS = 2;
                break;
        }
        return TS;
    }

    void NewNotify()
    {
        string[] Texts = (Application.systemLanguage == SystemLanguage.Russian ? RusTexts : EngTexts);


        // The two leading slots hold the product name, and the rest hold the texts, or one
        // fallback text when the set is empty. For example, three texts give five entries.
        string[] str = new string[2 + (Texts.Length > 0 ? Texts.Length : 1)];

        str[0] = str[1] = Application.productName;
        if (Texts.Length == 0)
        {
            str[2] = "Go to play!";
        }
        for (int i = 0; i < Texts.Length; ++i)
        {
            str[2 + i] = Texts[i];
        }


        // Send
        using (AndroidJavaClass action = new AndroidJavaClass("com.aottanks.localnotifications.LocalNotificationReceiver"))
        {
            if (action != null)
            {
                // Arguments are passed in order: the text array, the period in seconds (default
                // 43200, twelve hours), the signal code and the realtime flag.
                action.CallStatic("ShowNotification", str, PeriodNotifyInSeconds, typeSignal(), RealtimeSend);
            }
        }



    }
    #endregion Functions


    #region Monobeh
    void Awake()
    {
        NewNotify();
        Destroy(this);
    }
    #endregion Monobeh
}
