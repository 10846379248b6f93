/*
 * Shows the progress of an AsyncOperation. StartLoading resets the panel and begins tracking.
 * Update then shows a percentage that only rises, a cycle of dots and, every TextsTimer seconds, a
 * random line of text in the system language. Timers use unscaled time, so they keep running while
 * the game is paused. Disabling the panel clears everything and stops tracking.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

/// <summary>
/// панель состояния загрузки ассетов
/// </summary>
public class UIPanelLoading: MonoBehaviour
{
    public Text LoadPercent;
    public Text LoadText;//текст загрузки в случайном порядке
    public Slider LoadSlider;

    public float DotsTimer = 0.5f;//таймер обновления текста загрузки
    public float TextsTimer = 5f;

    public bool IsDots = true;
    public bool IsTexts = true;

    /// <summary>
    /// Seven characters hold the longest label, "100%...", without growing.
    /// </summary>
    private StringBuilder str = new StringBuilder(Capacity);//буфер
    private AsyncOperation Async = null;

    private float percentTimer;
    private float textsTimer;
    private int dotsCounter;
    private float prevProgress = 0f;

    #region Flags
    /// <summary>
    /// -1 means idle and 1 means tracking; Update does nothing unless it is 1.
    /// </summary>
    private int active = -1;
    #endregion

    //VARIABLES
    #region Variables
    private const int Capacity = 7;//буфер строки
    private const int CountDots = 3;
    #endregion

    //EVENT FUNCTIONS
    #region Event functions
    void OnDisable()
    {
        ResetData();
    }
    #endregion

    private void ResetData()
    {
        this.Async = null;

        this.str.Remove(0, this.str.Length);
        // Timers restart at their full periods, so the first dot appears after DotsTimer seconds.
        this.percentTimer = this.DotsTimer;
        this.textsTimer = this.TextsTimer;
        this.prevProgress = 0f;
        this.dotsCounter = 0;
        this.LoadPercent.text = string.Empty;
        this.LoadText.enabled = false;
        this.LoadText.text = string.Empty;
        this.LoadSlider.value = this.prevProgress;

        this.active = -1;
    }

    public void StartLoading(AsyncOperation asyOp, bool isDots = true, bool isTexts = true)
    {
        if (asyOp == null)
        {
            // A null operation is ignored and leaves any current tracking as it was.
            return;
        }

        this.ResetData();
        this.Async = asyOp;
        this.IsDots = isDots;
        this.IsTexts = isTexts;
        this.LoadText.enabled = isTexts;

        if (isTexts)
        {
            this.LoadText.text = this.GetTextForLoadBar();
        }

        this.active = 1;
    }

    void Update()
    {
        if (this.active != 1)
            return;

        if (this.Async == null)
        {
            this.active = -1;
        }

        float deltaTime = Time.unscaledDeltaTime;
        float reportProgress = this.Async.progress;

        if (this.prevProgress < reportProgress)
        {
            // The shown value only rises. Unity's scene loading reports 0.9 while activation
            // waits, so values above 0.899 jump to 0.99, and the bar never shows 100% here.
            this.prevProgress = (reportProgress > 0.899f) ? 0.99f : reportProgress;
        }

        this.LoadSlider.value = this.prevProgress;
        // The cast truncates: progress 0.456 shows as "45%".
        this.str.Remove(0, this.str.Length).Append((int)(this.prevProgress * 100f)).Append('%');

        if (this.percentTimer <= 0f)
        {
            this.percentTimer = this.DotsTimer;

            // Dots cycle 0, 1, 2, 3, 0 every DotsTimer seconds, the counter taken modulo CountDots
            // + 1 = 4. With IsDots off, the counter stays still and no dots are drawn.
            if(this.IsDots)
                this.dotsCounter = (this.dotsCounter + 1) % (CountDots + 1);
        }
        else
        {
            this.percentTimer -= deltaTime;
        }

        for (int i = 0; (this.IsDots && i < this.dotsCounter); i++)
            this.str.Append(".");

        this.LoadPercent.text = this.str.ToString(0, this.str.Length);

        //обновления случайной информации

        if (this.IsTexts)
        {
            if (this.textsTimer <= 0f)
            {
                this.textsTimer = this.TextsTimer;
                this.LoadText.text = this.GetTextForLoadBar();
            }
            else
            {
                this.textsTimer -= deltaTime;
            }
        }
    }

    string GetTextForLoadBar()
    {
        string text = string.Empty;

        if (StaticData.RUL)
        {
            // The integer Range excludes its upper bound, so ind is 0 to 10. A value with no
            // matching line leaves the text empty.
            int ind = UnityEngine.Random.Range(0, 11);

            if (ind == 0)
                text = "Загрузка геометрии...";
            if (ind == 1)
                text = "Чешем за ухом...";
            if (ind == 2)
                text = "Загрузка текстур счастья...";
            if (ind == 3)
                text = "Выборы президента России.";
            if (ind == 5)
                text = "Тяжело...фух...но я справлюсь!";
            if (ind == 6)
                text = "Ой, всё...";
            if (ind == 7)
                text = "Делаем ставки, господа...";
            if (ind == 8)
                text = "Полегче, полегче, не так быстро...";
            if (ind == 9)
                text = "Стоп, стоп...Упс, не то загружал...";
            if (ind == 10)
                text = "Много терпения говоришь? Ха!";
        }
        else
        {
            int ind = UnityEngine.Random.Range(0, 11);

            if (ind == 0)
                text = "Loading geometry...";
            if (ind == 1)
                text = "Loading textures...";
            if (ind == 2)
                text = "Lollipop, lollipop...";
            if (ind == 3)
                text = "Loading CIA databases...";
            if (ind == 5)
                text = "The sity was here yesterday...";
            if (ind == 6)
                text = "Setting up police ambushes...";
            if (ind == 7)
                text = "All bets are off...";
            if (ind == 8)
                text = "Establishing lawlesness...";
            if (ind == 9)
                text = "Oops,that was the wrong texture...";
            if (ind == 10)
                text = "Patience is the highest virtue...";
        }

        return text;
    }
}
