/*
 * Shows one TasksModel as a row. SetModel fills in the description, shows the complete marker and
 * greys the text for finished tasks. The SetPosition overloads move the row within its parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskiInfoViewN : MonoBehaviour
{
    public Text DescriptionText;
    public Image CompleteImage;
    public Image TaskIcon;

    private RectTransform rectTF;

    public TasksModel model;

    public void Awake()
    {
        rectTF = GetComponent<RectTransform>();
    }

    public void SetModel(TasksModel __model)
    {
        model = __model;

        CompleteImage.gameObject.SetActive(model.isComplete);
        DescriptionText.text = model.Description;
        DescriptionText.color = (model.isComplete) ? Color.gray : Color.black;
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    public void SetPosition(Vector2 pos)
    {
        // The RectTransform is also fetched here because this method can be called before Awake
        // has run, such as while the object is still inactive.
        if (rectTF == null)
        {
            rectTF = GetComponent<RectTransform>();
        }
        rectTF.anchoredPosition = pos;
    }

    public void SetPosition(float pos)
    {
        if (rectTF == null)
        {
            rectTF = GetComponent<RectTransform>();
        }
        // Only x changes; the current y is kept.
        rectTF.anchoredPosition = new Vector2(pos, rectTF.anchoredPosition.y);
    }
}
