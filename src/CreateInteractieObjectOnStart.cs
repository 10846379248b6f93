/*
 * Spawns each assigned prefab once per stored position, using Euler-angle rotations, when Start
 * runs. After that it destroys its own GameObject, so it runs a single time. Entries with no
 * prefab are skipped.
 */
using System;
using UnityEngine;

public class CreateInteractieObjectOnStart : MonoBehaviour 
{
    public IntercativeObj[] Objs;

    [Serializable]
    public class IntercativeObj
    {
        public GameObject Obj;

        [HideInInspector]
        public TFInfo[] Positions;

        [Serializable]
        public class TFInfo
        {
            public Vector3 pos;
            public Vector3 rot;
        }
    }
    
    private void Start()
    {
        foreach (var intercativeObj in Objs)
        {
            if (intercativeObj.Obj == null)
                continue;

            for (int i = 0; i < intercativeObj.Positions.Length; i++)
            {
                if (intercativeObj.Obj != null)
                    Instantiate(intercativeObj.Obj, intercativeObj.Positions[i].pos, Quaternion.Euler(intercativeObj.Positions[i].rot));
            }
        }
        
        // Removes the spawner itself after all instances are created.
        Destroy(gameObject);
    }
}
