using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Floating label for money taken: shows the amount under the game menu's money views, rises,
/// fades out and removes itself after LifeTime seconds.
/// </summary>
public class TakenMoneyView : MonoBehaviour {
    public Text Label;
    public Color PositiveColor = Color.green;
    public Color NegativeColor = Color.red;
    public float LifeTime = 1f;
    public float Speed = 60f;//pixels per second

    private float timer;

    private void Awake() {
        if (GameMenu.Instance)
            GameMenu.Instance.SetParentTakenMoneyView(transform as RectTransform);
    }

    private void Start() {
        Destroy(gameObject, LifeTime);
    }

    /// <summary>
    /// A positive amount gets a plus sign and PositiveColor; otherwise the text is shown as given in
    /// NegativeColor.
    /// </summary>
    public void SetText(string text, bool positive) {
        Label.text = positive ? "+" + text : text;
        Label.color = positive ? PositiveColor : NegativeColor;
    }

    private void Update() {
        timer += Time.deltaTime;
        transform.position += Vector3.up * Speed * Time.deltaTime;
        Color color = Label.color;
        color.a = Mathf.Clamp01(1f - timer / LifeTime);
        Label.color = color;
    }
}
