using OptimizeOnDistance;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Оптимизация трафика отрисовки.
/// 1) Собрать в словарь все MeshFilter. 
/// 2) Добавить на каждый Mesh скрипт контролирующий дистанцию отрисовки, если уже есть на обьекте, обновить данные и не добавлять к GameObject. RenderOnDistance.
/// 3) Запись и чтение данных в формате JSON в файл с расширением ".txt"
/// </summary>
public class AutoRenderDistance : MonoBehaviour
{
    [SerializeField]
    public GameObject GO;
    [SerializeField]
    public List<Data> datas;

    /// <summary>
    /// Not read by the code shown here.
    /// </summary>
    public bool OffMeshInEditor = true;


    [System.Serializable]
    public class Data
    {
        public Mesh mesh;
        public RenderDATA[] list;
        public int count;//Количество добавленных скриптов


    }
    [System.Serializable]
    public class RenderDATA
    {
        public GameObject go;
        public MeshRenderer mr;

        public RenderOnDistance Rod;
        public Vector3 pos;
    }


    /// <summary>
    /// Keeps its contents between Get calls until ClearDict, so meshes from an earlier parse stay
    /// in and come back in datas.
    /// </summary>
    Dictionary<Mesh, List<GameObject>> dict = new Dictionary<Mesh, List<GameObject>>();




    /// <summary>
    /// Сохранение Data в Json формат
    /// </summary>
    public void SaveToJSON()
    {
        // FileMode.Create truncates an existing file, so the file only ever holds the latest save.
        using (var fs = new FileStream(Application.dataPath + "/SelreliaScripts/RenderOnDistance.txt", FileMode.Create))
        {
            // Rebuilds the wrapper from datas at save time, so edits since the last save are
            // written out.
            wtj.GetDataSave(datas);

            string json = JsonUtility.ToJson(wtj);

            Debug.Log(json);

            byte[] array = System.Text.Encoding.UTF8.GetBytes(json);
            fs.Write(array, 0, array.Length);

        }
    }


    /// <summary>
    /// Загрузка Data с файла
    /// </summary>
    public void LoadFromJSON()
    {
        // The wrapper is filled from datas and then replaced by the file contents, so after
        // loading only the file's data is left.
        wtj.GetDataSave(datas);

        using (var fs = new StreamReader(Application.dataPath + "/SelreliaScripts/RenderOnDistance.txt"))
        {
            wtj = JsonUtility.FromJson<WrapperToJson>(fs.ReadToEnd());
        }
    }

    WrapperToJson wtj = new WrapperToJson();
    /// <summary>
    /// Использование формата JSON через конвертацию, сохранение
    /// </summary>
    [System.Serializable]
    public class WrapperToJson
    {
        [System.Serializable]
        public class DataToJSON
        {
            public string nameMesh;
            public float dist;
        }
        public List<DataToJSON> dataSave;

        /// <summary>
        /// Keeps one distance per mesh name, taken from the first object's RenderOnDistance; names
        /// are the only key, so two meshes with the same name clash.
        /// </summary>
        public void GetDataSave(List<Data> list)
        {
            dataSave = new List<DataToJSON>();
            for (int i = list.Count - 1; i >= 0; i--)
            {
                Data data = list[i];
                // Needs at least one object per Data; an empty list throws here.
                dataSave.Add(new DataToJSON() { dist = data.list[0].Rod.Dist, nameMesh = data.mesh.name});
            }


            // Each name keeps its entry with the highest index: every lower entry with the same
            // name is added once, and the indexes are removed from the highest down.
            List<int> par = new List<int>();
            for (int i = dataSave.Count - 1; i >= 0; i--)
            {
                for (int j = dataSave.Count - 1; j >= 0; j--)
                {
                    if (j < i && !par.Contains(j))
                    {
                        if (dataSave[j].nameMesh == dataSave[i].nameMesh)
                        {
                            par.Add(j);
                            Debug.LogError(this.GetType()+ " error: nameMesh="+ dataSave[j].nameMesh + " is dublicat");
                        }
                    }
                }
            }
            par.Sort();
            for (int i = par.Count - 1; i >= 0; i--)
            {
                dataSave.RemoveAt(par[i]);
            }
        }

    }



    /// <summary>
    /// Добавление нового скрипта через контекст меню. После парсинга модели
    /// </summary>
    /// <param name="go"></param>
    public void AcceptChange(GameObject go)// добавляет скрипт на интересующий GameObject в контекстном меню, были проблемы при тесте с контекстным меню, пришлось загружать базу заново
    {
        {
            for (int i = datas.Count - 1; i >= 0; i--)
            {
                Data data = datas[i];
                RenderDATA[] rd = data.list;
                for (int j = data.count - 1; j >= 0; j--)
                {
                    RenderDATA r = rd[j];
                    if (r.go == go)
                    {
                        float dist = go.GetComponent<RenderOnDistance>().Dist;
                        var dataT = datas[i];
                        var rdt = dataT.list;

                        for (int k = dataT.count - 1; k >= 0; k--)
                        {
                            if (!rdt[k].Rod.DontRegister)
                            {
                                rdt[k].Rod.Dist = dist;
                            }
                        }
                        return;
                    }
                }
            }
        }
    }


    /// <summary>
    /// парсинг GameObject
    /// </summary>
    public void Get()
    {
        // true includes inactive children, so hidden objects get distances too.
        MeshFilter[] allM = GO.GetComponentsInChildren<MeshFilter>(true);//получили уникальные мех фильтры


        //Добавление уникальных Mesh в словарь и добавление скрипта RenderOnDistance на каждый GameObject
        for (int i = 0; i < allM.Length; i++)
        {

            if (!dict.ContainsKey(allM[i].sharedMesh))
            {

                dict.Add(allM[i].sharedMesh, new List<GameObject>() { allM[i].gameObject });


                RenderOnDistance rod = allM[i].GetComponent<RenderOnDistance>();
                if (rod == null)
                {
                    rod = allM[i].gameObject.AddComponent<RenderOnDistance>();
                }

                // Only the first object seen for a mesh gets this distance; the rest are set
                // below.
                var bounds = allM[i].sharedMesh.bounds;
                var dv = bounds.max;
                // The largest max corner of the local bounds, at least 100; bounds with max (3,
                // 250, 8) give 250.
                rod.Dist = Mathf.Max(dv.x, dv.y, dv.z, 100);//небольшая коррекция, быстрая и эффективная
            }
            else
            {
                if (!dict[allM[i].sharedMesh].Contains(allM[i].gameObject))
                {
                    GameObject goo = allM[i].gameObject;
                    Mesh m = allM[i].sharedMesh;

                    dict[allM[i].sharedMesh].Add(allM[i].gameObject);

                }
            }


        }



        //Добавление данных MeshRenderer в Data

        datas = new List<Data>();

        foreach (var item in dict.Keys)
        {

            Data dt = new Data() { mesh = item, list = new RenderDATA[dict[item].Count] };
            datas.Add(dt);

            // Without loaded JSON a component added here takes the first object's distance, unset
            // distances (0) are raised to 100, and set ones stay.
            if (wtj == null || wtj.dataSave == null)
            {
                for (int i = 0; i < dict[item].Count; i++)
                {
                    dt.list[i] = new RenderDATA();
                    dt.list[i].go = dict[item][i];
                    dt.list[i].mr = dt.list[i].go.GetComponent<MeshRenderer>();
                    dt.list[i].pos = dt.list[i].go.transform.position;
                    dt.list[i].Rod = dt.list[i].go.GetComponent<RenderOnDistance>();
                    if (dt.list[i].Rod == null)
                    {
                        dt.list[i].Rod = dt.list[i].go.AddComponent<RenderOnDistance>();
                        dt.list[i].Rod.Dist = dt.list[0].Rod.Dist;
                    }
                    if (dt.list[i].Rod.Dist == 0)
                    {
                        dt.list[i].Rod.Dist = 100;
                    }
                }
            }
            else
            {
                for (int i = 0; i < dict[item].Count; i++)
                {
                    dt.list[i] = new RenderDATA();
                    dt.list[i].go = dict[item][i];
                    dt.list[i].mr = dt.list[i].go.GetComponent<MeshRenderer>();
                    dt.list[i].pos = dt.list[i].go.transform.position;
                    dt.list[i].Rod = dt.list[i].go.GetComponent<RenderOnDistance>();

                    if (dt.list[i].Rod == null)
                    {
                        dt.list[i].Rod = dt.list[i].go.AddComponent<RenderOnDistance>();
                    }


                    //Коррекция дистанции под JSON
                    bool par = false;
                    for (int j = wtj.dataSave.Count - 1; j >= 0; j--)
                    {
                        // Looks the mesh up by name; the first match from the end wins.
                        if (wtj.dataSave[j].nameMesh == dt.mesh.name)
                        {

                            dt.list[i].Rod.Dist = wtj.dataSave[j].dist;
                            par = true;
                            break;
                        }
                    }
                    if (!par)
                    {
                        // Missing names keep whatever distance the component already had.
                        Debug.Log("Name mesh=" + dt.mesh.name + " not exist");
                    }
                }
            }
        }

        //чистка пустых записей, "сборщик мусора"
        for (int i = datas.Count - 1; i >= 0; i--)
        {
            // count must match list.Length, since AcceptChange loops over it as an index into
            // list.
            datas[i].count = datas[i].list.Length;
            if (datas[i].count == 0)
            {
                datas.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Очистка словаря
    /// </summary>
    public void ClearDict()//таким образом окно видит даные после парсинга
    {
        dict.Clear();
    }


    /// <summary>
    /// Подвключение выключенных MeshRenderer
    /// </summary>
    public void EnableAllMeshRenderer()
    {
        MeshRenderer[] mrs = GO.GetComponentsInChildren<MeshRenderer>(true);
        for (int i = mrs.Length - 1; i >= 0; i--)
        {
            mrs[i].enabled = true;
        }
    }
}
