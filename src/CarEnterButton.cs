/*
 * Shows or hides a button and swaps its Image between two sprites. The Image is cached in Awake,
 * so SetSprite must not run before Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarEnterButton : MonoBehaviour
{
    public Sprite InCar;
    public Sprite OutCar;

    private Image thisImg;

    public void SetSprite(bool state)
    {
        // True shows the OutCar sprite and false shows the InCar sprite.
        thisImg.sprite = state ? OutCar : InCar;
    }

    public void Active(bool state)
    {
        this.gameObject.SetActive(state);
    }

    public void SwitchImage()
    {

    }

    private void Awake()
    {
        thisImg = GetComponent<Image>();
    }
}
