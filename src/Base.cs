/*
 * Abstract bases for catalogue items and their categories: each Model returns itself, its scene
 * object, stats and a count text, and a TemplateCategory groups a list of models under one
 * identifier with availability flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public abstract class Model
{
    [HideInInspector]
    public string Name;
    [HideInInspector]
    public int ID;
    [HideInInspector]
    public int SubType;


    public byte Available;
    public byte Visible;
    public abstract void Init();
    public Model GetModel
    {
        get { return this; }
    }
    public abstract GameObject GetObject();
    public abstract Stats[] ViewStats();
    public abstract string GetCount();
}


[Serializable]
public abstract class TemplateCategory<T>:IdentifierClass
{
    public int Available;
    public int Visible;
    public List<T> Models;
    public abstract void Init();
}
