/*
 * Saves player data automatically once timeChangeData seconds of unscaled time have passed since
 * the deadline was last set. ResetTimer moves that deadline and runs on Start and whenever
 * StaticData.SavePD fires.
 */
using UnityEngine;




/// <summary>
/// Система сохранения игры
/// </summary>
public class SavDatCtrlN : MonoBehaviour
{
    private bool isChange;

    /// <summary>
    /// Саморегулирующая логика
    /// </summary>
    [SerializeField]
    private float timeChangeData = 10;

    private float tempTime;
    public static SavDatCtrlN I;
    private bool stop;

    #region Property
    public bool Stop
    {
        get
        {
            return stop;
        }

        set
        {
            stop = value;
        }
    }
    #endregion // Property

    void OnValidate()
    {
        // A negative interval from the inspector falls back to 10 seconds.
        if (timeChangeData < 0)
            timeChangeData = 10;
    }

    #region MonoBehaviour
    void Awake()
    {
        I = this;
    }
    void Start()
    {
        ResetTimer();
    }
    /// <summary>
    /// Пересчитать таймер
    /// </summary>
    public static void ResetTimer()
    {
        if(I != null)
            I.tempTime = Time.unscaledTime + I.timeChangeData;
    }
    void OnEnable()
    {
        StaticData.SavePD += ResetTimer;
    }
    void OnDisable()
    {
        StaticData.SavePD -= ResetTimer;
    }
    void Update()
    {
        // Stop pauses automatic saving without moving the deadline.
        if (stop)
            return;
        if (tempTime <= Time.unscaledTime)
        {
            StaticData.SavePlayerData();
        }
    }
    #endregion
}
