using UnityEngine;

/// <summary>
/// Автоматический сбор BoxCollider, быстрый способ
/// </summary>
public class AutoBoxCollider : MonoBehaviour
{
    [SerializeField]
    public GameObject GO;//тот самый GO
    public GameObject mainGO;
    /// <summary>
    /// Removes every BoxCollider under GO, then gives each object whose shared mesh equals mainGO's
    /// a copy of mainGO's colliders, matching center and size.
    /// </summary>
    public void Get()
    {
        MeshFilter[] meshs = GO.GetComponentsInChildren<MeshFilter>(true);//все загруженные мех фильтры
        MeshFilter meshMain = mainGO.GetComponent<MeshFilter>();//main меш, по которому ищем все совпадения
        BoxCollider[] boxColliderMain = mainGO.gameObject.GetComponents<BoxCollider>();//все box главные
        BoxCollider[] boxColliderAll = mainGO.GetComponents<BoxCollider>();//все box root
        for (int i = 0; i < meshs.Length; i++)
        {
            // mainGO keeps its own colliders: they are the ones copied.
            if (meshs[i].gameObject == mainGO) continue;
            var delCol = meshs[i].GetComponents<BoxCollider>();
            for (int j = 0; j < delCol.Length; j++)
            {
                // Runs before the mesh check, so objects with other meshes end up with no box
                // colliders at all.
                Object.DestroyImmediate(delCol[j]);
            }
            if (meshMain.sharedMesh==meshs[i].sharedMesh)
            {               
                // One new collider per collider on mainGO, so two colliders on mainGO give two on
                // each matching object.
                for (int j = 0; j < boxColliderAll.Length; j++)               
                {
                    var boxColliderNew = meshs[i].gameObject.AddComponent<BoxCollider>();//добавленный BoxCollider
                    boxColliderNew.center = boxColliderAll[j].center;
                    boxColliderNew.size = boxColliderAll[j].size;
                }
            }
        }
    }
    // Use this for initialization
    void Start () {

    }

    // Update is called once per frame
    void Update () {

	}
}
