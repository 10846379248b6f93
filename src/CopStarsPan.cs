/*
 * Shows the wanted level as star sprites, drawing the current count at Start and redrawing
 * whenever CopContrlN raises ChangeStars.
 */
using UnityEngine;
using UnityEngine.UI;

public class CopStarsPan : MonoBehaviour
{
    [Header("UI: ")]
    [HideInInspector]
    public Image[] StarsImages;

    public Sprite StarOn;
    public Sprite StarOff;

    private int lenghtIt;

    private void Awake() {
        lenghtIt = StarsImages.Length;
    }

    private void Start() {
        Init();
    }

    private void Init() {
        if (CopContrlN.Instance != null) {
            CheckStars(CopContrlN.Instance.Stars);
            CopContrlN.Instance.ChangeStars += CheckStars;
        }
    }

    private void CheckStars(int stars) {
        // With 2 stars and 5 images, indices 0 and 1 get StarOn and 2 to 4 get StarOff.
        for (int i = 0; i < stars; i++) {
            StarsImages[i].sprite = StarOn;
        }
        for (int i = stars; i < lenghtIt; i++) {
            StarsImages[i].sprite = StarOff;
        }
    }
}
