/*
 * Keeps a pool of wreck objects per car type, placing a reused or newly instantiated wreck where a
 * car was destroyed and retiring it over time. PutWreckAtPos takes a hidden pool entry or creates
 * one, copies pose, mesh, optional colour and velocity, then restarts its timer. Update ages every
 * entry each frame, hides active wrecks that are too old or too far from the player, and destroys
 * hidden ones once they pass the delete age. Clear hides all active wrecks but leaves them pooled,
 * so Update still destroys them later. Pools exist only after Start has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class DestroyedVechN : MonoBehaviour
{
    public static DestroyedVechN I;

    /// <summary>
    /// Keyed by car type ID from StaticCarData.ArrayIndexAccessCars; each list holds both shown and
    /// hidden wrecks of that type.
    /// </summary>
    Dictionary<int, List<WreckedCar>> CarPools;
    int destrVechLenght;

    public float timeToHideWrecks = 30;
    public float timeToDeleteWrecks = 60;
    /// <summary>
    /// Compared with the squared distance to avoid a square root; 3000 means hiding beyond about
    /// 54.8 units.
    /// </summary>
    public float sqrDistOff=3000;

    private class WreckedCar
    {
        public GameObject hull;
        public Transform thisTrans;
        public float lifeTimer;
        public bool isActive;
    }

    void Awake()
    {
        I = this;
    }

    // Use this for initialization
    void Start()
    {
        destrVechLenght = StaticCarData.CountCars;
        CarPools = new Dictionary<int, List<WreckedCar> >();
        int lmax= StaticCarData.ArrayIndexAccessCars.Length;
        // Dictionary.Add throws if ArrayIndexAccessCars holds the same ID twice.
        for (int i= lmax- 1; i >= 0; i--)
        {
            CarPools.Add(StaticCarData.ArrayIndexAccessCars[i], new List<WreckedCar>());
        }
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 playerPos= PlScrN.CurrentObjectPlayerControl.position;
        float dx, dy, dz;
        foreach (List<WreckedCar> bufCarValueList in CarPools.Values)
        {
            WreckedCar bufCar;
            int lmax = bufCarValueList.Count;
            // Walking backwards lets RemoveAt drop the current entry without skipping the next
            // one.
            for (int i=lmax-1; i>=0; i--)
            {
                bufCar = bufCarValueList[i];
                // The timer keeps running while hidden and is not reset on hiding, so a wreck
                // hidden at 30 s, or earlier by distance, is destroyed once 60 s have passed since
                // placement.
                bufCar.lifeTimer += TmngrScr.TimeDeltaTime;
                if (bufCar.isActive)
                {
                    Vector3 bufPos = bufCar.thisTrans.position;
                    dx = bufPos.x - playerPos.x;
                    dy = bufPos.y - playerPos.y;
                    dz = bufPos.z - playerPos.z;
                    if (bufCar.lifeTimer > timeToHideWrecks || (dx * dx + dy * dy + dz * dz) > sqrDistOff)
                    {
                        bufCar.hull.SetActive(false);
                        bufCar.isActive = false;
                    }
                }
                else
                {
                    if (bufCar.lifeTimer > timeToDeleteWrecks)
                    {
                        Destroy(bufCar.hull);
                        bufCarValueList.RemoveAt(i);
                    }
                }
            }
        }
    }

    public void Clear()
    {
        foreach (List<WreckedCar> bufCarValueList in CarPools.Values)
        {
            WreckedCar bufCar;
            int lmax = bufCarValueList.Count;
            for (int i = lmax - 1; i >= 0; i--)
            {
                bufCar = bufCarValueList[i];
                if (bufCar.isActive)
                {
                    bufCar.hull.SetActive(false);
                    bufCar.isActive = false;
                }
            }
        }
    }

    //pos transform is (kuzov).transform; meshfilter at (kuzov).GetComponent<MeshFilter>();
    public void PutWreckAtPos(Transform posTransform, MeshFilter meshFilter, int type= 0, Vector3 velocity=new Vector3())
    {
        if (!CarPools.ContainsKey(type))
        {
            Debug.Log(type+" "+ destrVechLenght);
            EditorDebugError.AnyError(GetType(), "Type wreck car not exist", false);
            return;
        }

        WreckedCar bufCar = null;
        List<WreckedCar> carPool = CarPools[type];
        bool finded = false;
        int lastIndex= carPool.Count - 1;
        // Searching from the end reuses the most recently added hidden wreck first.
        for(int i= lastIndex; i>=0; i--)
        {
            if (!carPool[i].isActive)
            {
                bufCar = carPool[i];
                finded = true;
                break;
            }
        }
        if (!finded)
        {
            bufCar = new WreckedCar();
            bufCar.hull =Instantiate(StaticCarData.GetPrefabWreckedCar(type));
            if (bufCar.hull == null)
            {
                EditorDebugError.AnyError(GetType(), "Wreck car is not Instantiate", false);
                return;
            }
            
            bufCar.thisTrans = bufCar.hull.transform;
            bufCar.lifeTimer = 0;
            carPool.Add(bufCar);
        }
        bufCar.thisTrans.position = posTransform.position;
        bufCar.thisTrans.rotation = posTransform.rotation;
        MeshFilter mf = bufCar.hull.GetComponentInChildren<MeshFilter>();
        mf.mesh = meshFilter.mesh;
        // Colour is copied only for types StaticCarData reports as colourable; otherwise the
        // prefab colour stays.
        if (StaticCarData.CheckColorCarByID(type) > 0)
        {
            mf.GetComponent<MeshRenderer>() .material.color = meshFilter.GetComponent<MeshRenderer>().material.color;
        }

        bufCar.hull.GetComponent<Rigidbody>().velocity = velocity;
        bufCar.hull.SetActive(true);
        bufCar.isActive = true;
        // Resetting last also covers reused entries, whose timer may already be past the hide or
        // delete age.
        bufCar.lifeTimer = 0;
    }
}
