/*
 * On each enable, shows one to three of its tab elements and hides the rest. Any element with a
 * Text gets a random "+N" label. The shown elements are spaced evenly across a width 10% wider
 * than the container.
 */
using UnityEngine;
using UnityEngine.UI;

public class TempTabN : MonoBehaviour
{
    public RectTransform Container;
    public RectTransform[] TabElements;

    void Awake()
    {
    }

    void OnEnable()
    {
        SetTabulation(Random.Range(1, 4));
    }

    private void SetTabulation(int nums)
    {
        if (nums > TabElements.Length)
            nums = TabElements.Length;

        for (int i = 0; i < TabElements.Length; i++)
        {
            TabElements[i].gameObject.SetActive((i < nums));
        }

        // Example: a width of 100 and two elements give candleWidth 110, step 36.67 and startX
        // -10, so element 0 sits at 26.67 plus a third of its own width.
        float candleWidth = Container.rect.width * 1.1f;
        float candleStep = candleWidth / (nums + 1);
        float startX = Container.rect.width - candleWidth;
        for (int i = 0; i < nums; i++)
        {
            if (TabElements[i].GetComponent<Text>() != null)
            {
                TabElements[i].GetComponent<Text>().text = "+" + Random.Range(1, 10000);
            }
            TabElements[i].anchoredPosition = new Vector2(startX + (candleStep * (i + 1)) + (TabElements[i].rect.width / 3), 0);
        }
    }
}
