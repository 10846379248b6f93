/*
 * Stores the box colliders of each mesh and puts them back by mesh name. Save reads every
 * MeshFilter under GO, keeps one GameObject per distinct shared mesh in dict, and copies that
 * object's BoxCollider centers and sizes into datas. SaveToJSON flattens datas into wtj, keyed by
 * mesh name, and writes it as JSON, while LoadFromJSON replaces wtj with the file's contents.
 * ChangeBoxCollider reads only wtj, so one of those two must run before it, and it rebuilds the
 * colliders on each object whose mesh name matches a saved entry.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Построение коллайдера требует больших ресурсов, поэтому данный аддон можно загружать из базы Box Coolider быстрым способом
/// </summary>
public class ImportBoxCollider : MonoBehaviour
{
    /// <summary>
    /// Тот самый GameObject
    /// </summary>
    [SerializeField]
    public GameObject GO;


    /// <summary>
    /// Local center and size of one collider, as copied from a BoxCollider.
    /// </summary>
    [System.Serializable]
    public class Coordinat
    {
        public Vector3 center;
        public Vector3 size;

    }
    [System.Serializable]
    public class Data
    {
        public Mesh mesh;
        public Coordinat[] list;
    }
    [SerializeField]
    public List<Data> datas;

    /// <summary>
    /// Очистка словаря
    /// </summary>
    public void ClearDict()
    {
        dict.Clear();
    }
    /// <summary>
    /// Maps each shared mesh to the first object found with it; Save does not clear it, so meshes
    /// from earlier calls stay until ClearDict runs.
    /// </summary>
    Dictionary<Mesh, List<GameObject>> dict = new Dictionary<Mesh, List<GameObject>>();
    WrapperToJson wtj = new WrapperToJson();
    /// <summary>
    /// Сохранение коллайдера на указанном GameObject
    /// </summary>
    public void Save()
    {

        MeshFilter[] allM = GO.GetComponentsInChildren<MeshFilter>(true);//получили уникальные мех фильтры

        //Добавление уникальных Mesh в словарь
        for (int i = 0; i < allM.Length; i++)
        {

            // Only the first object for each mesh is recorded, so colliders on later copies of the
            // same mesh are ignored.
            if (!dict.ContainsKey(allM[i].sharedMesh))
            {

                dict.Add(allM[i].sharedMesh, new List<GameObject>() { allM[i].gameObject });

            }

        }
        datas = new List<Data>();
        foreach (var item in dict.Keys)
        {


            // Colliders come from that first object; a mesh whose first object has none gets no
            // entry in datas.
            var boxColliderSaveList = dict[item][0].gameObject.GetComponents<BoxCollider>();
            if (boxColliderSaveList.Length == 0)
            {
                continue;
            }
            Data dt = new Data() { mesh = item, list = new Coordinat[boxColliderSaveList.Length] };
            for (int i = 0; i < boxColliderSaveList.Length; i++)
            {
                dt.list[i] = new Coordinat() { };
                dt.list[i].size = boxColliderSaveList[i].size;
                dt.list[i].center = boxColliderSaveList[i].center;
            }
            datas.Add(dt);

        }



    }



    /// <summary>
    /// Сохранение Data в Json формат
    /// </summary>
    public void SaveToJSON()
    {
        // FileMode.Create replaces any earlier file, so each save holds only the current datas.
        using (var fs = new FileStream(Application.dataPath + "/SelreliaScripts/BoxColliderOnGo.txt", FileMode.Create))
        {
            wtj.GetDataSave(datas);

            string json = JsonUtility.ToJson(wtj);

            byte[] array = System.Text.Encoding.UTF8.GetBytes(json);
            fs.Write(array, 0, array.Length);

        }
    }

    /// <summary>
    /// Загрузка Data с файла
    /// </summary>
    public void LoadFromJSON()
    {
        wtj.GetDataSave(datas);

        using (var fs = new StreamReader(Application.dataPath + "/SelreliaScripts/BoxColliderOnGo.txt"))
        {
            wtj = JsonUtility.FromJson<WrapperToJson>(fs.ReadToEnd());
        }
    }

    /// <summary>
    /// oбертка для json
    /// </summary>
    [System.Serializable]
    public class WrapperToJson
    {
        [System.Serializable]
        public class DataToJSON
        {
            public string nameMesh;
            public Vector3[] coordCenter;
            public Vector3[] coordSize;
        }
        public List<DataToJSON> dataSave;

        /// <summary>
        /// Walks the list from its end, so dataSave comes out in reverse order of datas; each
        /// entry's center and size arrays keep the collider order.
        /// </summary>
        public void GetDataSave(List<Data> list)
        {
            dataSave = new List<DataToJSON>();
            for (int i = list.Count - 1; i >= 0; i--)
            {
                Data data = list[i];
                if (data.list[0] == null)
                {
                    continue;
                }
                var d = new DataToJSON() { nameMesh = data.mesh.name, coordCenter = new Vector3[data.list.Length], coordSize = new Vector3[data.list.Length] };
                for (int j = 0; j < data.list.Length; j++)
                {
                    d.coordCenter[j] = data.list[j].center;
                    d.coordSize[j] = data.list[j].size;
                }
                dataSave.Add(d);
            }
        }

    }



    /// <summary>
    /// Установка сохранённых коллайдеров на совпадения Mesh
    /// </summary>
    public void ChangeBoxCollider()// json data
    {
        BoxCollider[] boxColliderAll = GO.GetComponents<BoxCollider>();//все box root

        MeshFilter[] meshs = GO.GetComponentsInChildren<MeshFilter>(true);

        for (int i = 0; i < meshs.Length; i++)
        {

            for (int j = wtj.dataSave.Count - 1; j >= 0; j--)
            {
                // Entries are matched by mesh name rather than by Mesh reference, so a separately
                // loaded copy of the model still matches.
                var name = meshs[i].sharedMesh.name;

                if (name == wtj.dataSave[j].nameMesh)
                {
                    Debug.Log("out of range " + wtj.dataSave[j].coordCenter + " nameMeshWTJ " + wtj.dataSave[j].nameMesh + " nameMeshGO " + meshs[i].sharedMesh.name);
                    var data = wtj.dataSave[j];




                    // Existing colliders are removed first; if several saved entries share a name,
                    // each match repeats this, and the entry with the lowest index, handled last,
                    // is the one left.
                    var boxColliders = meshs[i].gameObject.GetComponents<BoxCollider>();
                    for (int k = 0; k < boxColliders.Length; k++)
                    {
                        Object.DestroyImmediate(boxColliders[k]);
                    }

                    // One collider is added per saved size; an entry with two sizes leaves the
                    // object with exactly two BoxColliders.
                    for (int k = 0; k < data.coordSize.Length; k++)
                    {
                        var boxColliderSave = meshs[i].gameObject.AddComponent<BoxCollider>();//добавленный BoxCollider
                        boxColliderSave.center = data.coordCenter[k];
                        boxColliderSave.size = data.coordSize[k];
                    }






                }

            }

        }
    }

}
