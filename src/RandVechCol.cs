/*
 * Colours a vehicle mesh with either a fixed colour or a random one from the colours StaticCarData
 * lists for its ID, and offers a helper that reads a number embedded in a mesh name. Colour is
 * applied in Start, through Set, or once in Awake before the component removes itself when
 * SetAndDestroyInAwake is on.
 */
using UnityEngine;

public class RandVechCol : MonoBehaviour
{
    /// <summary>
    /// Returns the number after meshName in the rightmost separator-delimited part that contains
    /// it, or -1 with an error log. Example: name "Body_col3", separate '_', meshName "col" picks
    /// "col3", removes 3 characters and parses 3.
    /// </summary>
    public static int GetIndexMeshFilter(MeshFilter mf, string meshName, char separate)
    {
        if(mf==null)
        {
            Debug.LogError("GetIndexMeshFilter error: MeshFilter is null");
            return -1;
        }
        if (string.IsNullOrEmpty(meshName))
        {
            Debug.LogError("GetIndexMeshFilter error: meshName is null or empty");
            return -1;
        }
        string mParce = mf.sharedMesh.name;
        string[] mParceArr= mParce.Split(separate);
        int stringIndex = -1;
        for (int i = mParceArr.Length - 1; i >= 0; i--)
        {
            string tempStr = mParceArr[i];
            if (tempStr.IndexOf(meshName, 0, System.StringComparison.OrdinalIgnoreCase) != -1)
            {
                stringIndex = i;
                break;
            }
        }
        if (stringIndex==-1)
        {
            Debug.LogError("GetIndexMeshFilter error: INDEX not indeficator in mesh name");
            return -1;
        }
        // This assumes the marker starts the part; otherwise the leftover text does not parse and
        // -1 is returned.
        mParce= mParceArr[stringIndex].Remove(0, meshName.Length);
        int resParse;
        if (int.TryParse(mParce, out resParse))
        {
            if (resParse < 0)
            {
                Debug.LogError("GetIndexMeshFilter error: INDEX in mesh name is bad(<0)");
                return -1;
            }
            else
            {
               return resParse;
            }
        }
        else
        {
            Debug.LogError("GetIndexMeshFilter error: Convert str to int is bad");
            return -1;
        }
    }

    public bool SetAndDestroyInAwake;
    public bool ConcreteColor;
    public Color BaseColor= Color.white;

    private MeshRenderer mfrN;
    public int ID;

    void Awake()
    {
        mfrN = GetComponent<MeshRenderer>();
        if(SetAndDestroyInAwake)
        {
            SetColor();
            Destroy(this);
        }
    }

    // Use this for initialization
    void Start()
    {
        SetColor();
    }

    /// <summary>
    /// With concreteColor false, BaseColor is kept but ignored and a random listed colour is
    /// applied.
    /// </summary>
    public void Set(bool concreteColor, Color color)
    {
        if (concreteColor)
        {
            BaseColor = color;
        }
        ConcreteColor = concreteColor;
        SetColor();
    }

    public void SetColor()
    {
        mfrN = GetComponent<MeshRenderer>();
        if (mfrN != null)
        {
            if (ConcreteColor)
            {
                mfrN.material.color = BaseColor;
            }
            else
            {
                StaticCarData.InformationCar bufInfoCar;
                if (StaticCarData.Cars.TryGetValue(ID, out bufInfoCar))
                {
                    if (bufInfoCar.CountColors > 0)
                    {
                        // The int overload excludes the upper bound, so the index runs 0 to
                        // CountColors - 1; an unknown ID or zero colours leaves the material
                        // unchanged.
                        mfrN.material.color = bufInfoCar.Colors[Random.Range(0, bufInfoCar.CountColors)];
                    }
                }
            }
        }
    }
}
