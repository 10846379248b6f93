/*
 * Keeps the health and armor sliders in step with the player's health control: it subscribes to
 * the change events at start and reads the current values again whenever enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public sealed class InfoBar : FreeMonoBehaviourTemplate
{
    public Slider HealthSlider;
    public Slider ArmorSlider;

    private void OnChangeHealth(int val, int max)
    {
        // A zero or negative max becomes 1 so the division cannot be by zero; e.g. val 30 and max
        // 120 give a slider value of 0.25.
        if (max <= 0)
        {
            max = 1;
        }

        HealthSlider.value = (float)val / (float)max;
    }

    private void OnChangeArmor(int val, int max)
    {
        if (max <= 0)
        {
            max = 1;
        }

        ArmorSlider.value = (float)val / (float)max;
    }

    public override void InitStart()
    {
        PlCtrl.I.ControlHealth.ChangeHealth += OnChangeHealth;
        PlCtrl.I.ControlHealth.ChangeArmor += OnChangeArmor;
        Active();
    }
    
    public override void SetDisable()
    {
    }

    public override void SetEnable()
    {
        Active();
    }
    
    void Active()
    {
        // Healther.Health and Armor serve as the divisors for HP and ARMOR; with no Healther the
        // sliders keep their current values.
        HealScr healther = PlCtrl.I.ControlHealth.Healther;

        if(healther != null)
        {            
            int max = healther.Health <= 0 ? 1 : healther.Health;

            HealthSlider.value = (float)healther.HP / (float)max;

            max = healther.Armor <= 0 ? 1 : healther.Armor;

            ArmorSlider.value = (float)healther.ARMOR / (float)max;            
        }
    }
}
