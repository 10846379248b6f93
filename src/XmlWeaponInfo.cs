/*
 * Holds one weapon's damage, ammo and timing values as read through XmlSerializer; elements
 * missing from the XML keep the defaults set here, such as a 3 second reload.
 */
using System;
using System.Xml.Serialization;

[Serializable]
public class XmlWeaponInfo
{
    [XmlElement("DamageInOther")]
    public int DamageInOther = 1;
    [XmlElement("DamageInBody")]
    public int DamageInBody = 3;
    [XmlElement("MaxCountAmmoInCage")]
    public int MaxCountAmmoInCage;
    [XmlElement("MaxCountAmmo")]
    public int MaxCountAmmo;
    [XmlElement("ReloadTime")]
    public float ReloadTime = 3f;
    [XmlElement("BetweenShots")]
    public float BetweenShots = 1f;
    [XmlElement("WeaponName")]
    public string WeaponName = string.Empty;
}
