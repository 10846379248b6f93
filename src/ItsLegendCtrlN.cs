/*
 * Slides a legend panel between two stored positions and swaps its button sprite to match the
 * current state. SetPanel flips the state and starts the motion. Update moves the panel each frame
 * until it reaches or passes the target x, then snaps it there. DisablePanel runs on every enable
 * and puts the panel back at state 0 with no animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItsLegendCtrlN : MonoBehaviour
{
    private Button wrpBTN;
    private int curPanSt = 0;
    private bool nowMoving = false;
    public Sprite[] LegendButtonSprites;

    public RectTransform currentRect; 
    /// <summary>
    /// Indexed by curPanSt: state 0 places the panel at x = 131, state 1 at x = -131, both at y =
    /// -80.
    /// </summary>
    private Vector3[] vecPos = new Vector3[2] { new Vector3(131f, -80f, 0), new Vector3(-131f, -80f, 0) };
    private float currSpeed = 20f;

    private void Awake()
    {
        wrpBTN = GetComponent<Button>();
        if (wrpBTN != null)
        {
            wrpBTN.onClick.AddListener(SetPanel);
        }
        else
        {
            // Without a Button nothing can toggle the panel, so it is hidden.
            currentRect.gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        DisablePanel();
    }

    private void OnDisable()
    {

    }

    void Update()
    {
        if (nowMoving)
        {
            if (curPanSt == 1)
            {
                // Moves 20 units per frame along local x, not scaled by frame time; the snap below
                // removes any overshoot.
                currentRect.Translate(currSpeed, 0, 0);
                if (currentRect.anchoredPosition.x >= vecPos[curPanSt].x)
                {
                    currentRect.anchoredPosition = vecPos[curPanSt];
                    nowMoving = false;
                }
            }
            else
            {
                currentRect.Translate(-currSpeed, 0, 0);
                if (currentRect.anchoredPosition.x <= vecPos[curPanSt].x)
                {
                    currentRect.anchoredPosition = vecPos[curPanSt];
                    nowMoving = false;
                }
            }
        }
    }

    public void SetPanel()
    {
        curPanSt = (curPanSt == 0) ? 1 : 0;
        wrpBTN.image.sprite = LegendButtonSprites[curPanSt];
        nowMoving = true;
    }

    public void DisablePanel()
    {
        // The assignment inside the index sets curPanSt to 0 and selects the state-0 position in
        // one step.
        currentRect.anchoredPosition = vecPos[curPanSt = 0];
        if (wrpBTN != null)
        {
            wrpBTN.image.sprite = LegendButtonSprites[curPanSt];
        }
        nowMoving = false;
    }
}
