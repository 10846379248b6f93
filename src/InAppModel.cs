/*
 * In-app store item holding icon, gem amount, price and description; its isBuy always reads true
 * and ignores assignments.
 */
using System;
using UnityEngine;

public class InAppModel
{
    public event Action ChangeModel;
    public bool isBuy
    {
        get
        {
            return true;
        }
        set
        {

        }
    }

    public Sprite Icon;
    public int gems;
    
    public int ID = 1;
    public string Name = string.Empty;

    public string Description = "Description text";
    public int price = 1000;
}
