using UnityEngine;
using UnityEngine.UI;

public class UIButtonChooseWeapon : MonoBehaviour
{
    //тип фона                                                                                                                                    
    public WeaponsSubTypes TypeButton;

    public Text Label;

    public Image ChooseImage;

    public Image[] Images;

    /// <summary>
    /// Fists and melee buttons never change their label; only the selection image is updated for
    /// them.
    /// </summary>
    public void Set(bool isLabel, bool isImage, string str)
    {
        this.ChooseImage.enabled = isImage;

        if (!(this.TypeButton == WeaponsSubTypes.FISTS || this.TypeButton == WeaponsSubTypes.MELEE))
        {
            this.Label.enabled = isLabel;

            if (isLabel)
            {
                this.Label.text = str;
            }
        }
    }

    /// <summary>
    /// Available weapons are drawn fully opaque; unavailable ones are drawn at half alpha.
    /// </summary>
    public void Active(bool status)
    {
        float a = status ? 1f : 0.5f;
        Color l;
        for (int i = 0; i < this.Images.Length; i++)
        {
            l = this.Images[i].color;
            l.a = a;
            this.Images[i].color = l;
        }
    }
}
