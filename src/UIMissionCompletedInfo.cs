/*
 * Fills the mission-complete panel with coin and ammo rewards and shows it.
 */
using UnityEngine;
using UnityEngine.UI;

public sealed class UIMissionCompletedInfo: IPanelElementUI
{
    public Text RewardCoinsText;
    public Text RewardAmmoText;

    public Image RewardCoinsImage;
    public Image RewardAmmoImage;

    public void Set(int coins = 0, int ammo = 0)
    {
        // A reward of zero or less hides its text and icon and keeps the old text. For example,
        // Set(50) shows only coins.
        this.RewardCoinsText.enabled = (coins > 0);
        this.RewardCoinsImage.enabled = (coins > 0);

        this.RewardAmmoText.enabled = (ammo > 0);
        this.RewardAmmoImage.enabled = (ammo > 0);

        if (coins > 0)
        {
            this.RewardCoinsText.text = coins.ToString();
        }

        if (ammo > 0)
        {
            this.RewardAmmoText.text = ammo.ToString();
        }

        this.Active(true);
    }
}
