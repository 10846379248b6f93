/*
 * A weapon slot button. Set shows the selection mark and, except for fists and melee, an ammo
 * label. Active dims all its images to half alpha when off.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIButtonChooseWeapon : MonoBehaviour
{
    //тип фона                                                                                                                                    
    public WeaponsSubTypes TypeButton;

    public Text Label;

    public Image ChooseImage;

    public Image[] Images;

    public void Set(bool isLabel, bool isImage, string str)
    {
        this.ChooseImage.enabled = isImage;

        // Fists and melee buttons never touch their label, so str is ignored for them.
        if (!(this.TypeButton == WeaponsSubTypes.FISTS || this.TypeButton == WeaponsSubTypes.MELEE))
        {
            this.Label.enabled = isLabel;

            if (isLabel)
            {
                this.Label.text = str;
            }
        }
    }

    public void Active(bool status)
    {
        float alpha = status ? 1f : 0.5f;
        Color color;
        for (int i = 0; i < this.Images.Length; i++)
        {
            color = this.Images[i].color;
            color.a = alpha;
            this.Images[i].color = color;
        }
    }
}
