using UnityEngine;

/// <summary>
/// Расширение для мозаичного ландшафта. Т.е. дублирует берег на указанную длину
/// </summary>
public class EditorGenerateEnviroment : MonoBehaviour {

    private GameObject par;

    public Transform Begin;
    public Transform End;
    public bool X = true;
    public bool Y;
    public bool Z;
    [Range(0,100)]
    public float PercentOverlay = 5; //На сколько элементы накладываются друг на друга



    /// <summary>
    /// Генерации дубликатов
    /// </summary>
    public void Generate()
    {

        // Begin and End must be at different positions, or dir is zero and every copy lands on
        // Begin.
        Vector3 dir = (End.position - Begin.position).normalized;
        float dist = (End.position - Begin.position).magnitude;

        MeshRenderer mr = Begin.GetComponent<MeshRenderer>();
        Vector3 size = mr.bounds.size;
        //по умолчанию работает с X осью, если другая использование bool X ...
        float normalDist = 1;
        if (X)
        {
            normalDist=size.x;
        }
        else if (Y)
        {
            normalDist = size.y;
        }
        else if (Z)
        {
            normalDist = size.z;
        }
        // With size 10 and 5% overlap the step is 9.5; at 100% it is 0, so counter below divides
        // by zero.
        normalDist *= 1 - PercentOverlay / 100;//наложения элементов

        //коррекция дистанции
        int counter = (int)(dist / normalDist);

        //родитель, который объеденит из начальных, конечных точек и реплик бережную линню, которую можно будет обратно прицепить к Begin и End и изменить расстояние между ними. Для этого и используется bool Y Z. bool Y и bool Z не активны как правило
        par = new GameObject("Parent");

        for (int i = 0; i < counter; i++)
        {
            GameObject obj = Instantiate(Begin.gameObject);          
            obj.name = Begin.name + "_" + i;
            obj.transform.SetParent(par.transform);
            // i + 1 skips Begin's own position, so the first copy sits one step past it.
            obj.transform.position = Begin.position + dir * normalDist * (i + 1);//i+1 выравнит окончательную цепочку точек. Без него создаться трансформация по оси i+овый индех -> конечная
        }


    }

    /// <summary>
    /// Добавление границ для редактирования
    /// </summary>
    public void AddBeginEnd()
    {
        if (par != null)
        {
            Begin.SetParent(par.transform);
            End.SetParent(par.transform);
        }

    }
    /// <summary>
    /// Удаление границ для редактирования
    /// </summary>
    public void RemoveBeginEnd()
    {
        Begin.SetParent(null);
        End.SetParent(null);
    }

    /// <summary>
    /// Удаление дубликатов
    /// </summary>
    public void Delete()
    {
        if (par != null)
        {
            // Destroys every child, including Begin and End if AddBeginEnd moved them under it.
            DestroyImmediate(par);
        }
    }
}
