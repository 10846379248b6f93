/*
 * Looks up mission icon sprites in Icons through a static instance set in Awake. Both lookups
 * return null until Awake has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class IconsData : MonoBehaviour {
    public Sprite[] Icons;
    static IconsData I;
    static Dictionary<string, int> IconsID = new Dictionary<string, int>()
    {
        {"MissionKillHuman",0},
        {"MissionCarSteal",1}
    };
    void Awake()
    {
        I = this;
    }

    /// <summary>
    /// Unknown strings fall back to index 0; an index past the end of Icons throws.
    /// </summary>
    public static Sprite GetSpriteIconFormString(string ID)
    {
        if (I != null)
        {
            int id = 0;
            switch(ID)
            {
                case "MissionKillHuman": id = 0;break;
                case "MissionCarSteal": id = 1; break;
            }
            return I.Icons[id];
        }
        return null;
    }
    public static Sprite GetSpriteIconFormID(int ID)
    {
        if (I != null)
            return I.Icons[ID];
        return null;
    }
}
