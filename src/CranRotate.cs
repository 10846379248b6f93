/*
 * Start builds the text of a Wavefront OBJ cube, with one group, eight corner vertices and twelve
 * triangular faces, and writes it to AAA_MYBOX.obj.
 */
using System.IO;
using UnityEngine;

public class CranRotate : MonoBehaviour
{
    private float speed;

    void Start()
    {
        string s = "g MyBox \n";

        Vector3 B = new Vector3(1, -1, -1);
        Vector3 C = new Vector3(1, -1, 1);
        Vector3 D = new Vector3(-1, -1, 1);
        Vector3 A = new Vector3(-1, -1, -1);

        Vector3 A1 = new Vector3(1, 1, -1);
        Vector3 B1 = new Vector3(1, 1, 1);
        Vector3 C1 = new Vector3(-1, 1, 1);
        Vector3 D1 = new Vector3(-1, 1, -1);


        // The order of this array sets the 1-based indices that the faces use, so index 1 is B at
        // (1,-1,-1) and index 5 is A1 at (1,1,-1).
        Vector3[] vert = { B, C, D, A, A1, B1, C1, D1 };
        // Each Vector3 holds three 1-based vertex indices, and two triangles make each square
        // side; for example, (1,2,3) and (1,4,3) together cover the y = -1 side.
        Vector3[] faces = { new Vector3(1, 2, 3), new Vector3(1, 4, 3),
                          new Vector3(2, 6, 7), new Vector3(2, 3, 7),
                          new Vector3(1, 5, 8), new Vector3(1, 4, 8),
                          new Vector3(5, 6, 7), new Vector3(5, 8, 7),
                          new Vector3(4, 8, 7), new Vector3(4, 3, 7),
                          new Vector3(1, 5, 6), new Vector3(1, 2, 6)
        };
        // The coordinates are whole numbers, so each one prints as a plain integer such as "v 1 -1
        // -1".
        for (int i = 0; i < 8; i++)
            s += string.Format("v {0} {1} {2}\n", vert[i].x, vert[i].y, vert[i].z);

        for (int i = 0; i < faces.Length; i++)
            s += string.Format("f {0} {1} {2}\n", faces[i].x, faces[i].y, faces[i].z);

        // The relative path resolves against the process working directory, and an existing file
        // there is overwritten.
        using (StreamWriter sr = new StreamWriter("AAA_MYBOX.obj"))
            sr.WriteLine(s);
    }

    enum CubeVertex
    {
        A = 1,
        B = 2,
        C = 3,
        D = 4,
        A1 = 5,
        B1 = 6,
        C1 = 7,
        D1 = 8,
    };
}
