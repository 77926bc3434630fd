/*
 * Rebuilds a Hermite spline from the Positions transforms every frame and draws it with the
 * LineRenderer found in Awake.
 */
using UnityEngine;

public class Spline : MonoBehaviour
{
    public int Subdivisions = 3;
    public Transform[] Positions = new Transform[3];

    SplineBackend spline;
    LineRenderer lines;

    void Awake()
    {
        lines = (LineRenderer)gameObject.GetComponent(typeof(LineRenderer));
    }

    void Update()
    {
        Init();
    }

    void Init()
    {
        spline = new SplineBackend();

        foreach (Transform t in Positions)
        {
            spline.AddPoint(t.position);
        }

        spline.CalculateTangents();

        // Each segment gets Subdivisions + 1 vertices with both ends included. For example, 3
        // points and 3 subdivisions give 2 × 4 = 8 vertices.
        lines.SetVertexCount((spline.PointCount - 1) * (Subdivisions + 1));

        for (int i = 0; i < spline.PointCount - 1; i++)
        {
            // start(0) to end(Subdivisions)
            for (int j = 0; j <= Subdivisions; j++)
            {
                Vector3 p = spline.Interpolate(i, (float)j / Subdivisions);
                lines.SetPosition(i * (Subdivisions + 1) + j, p);
            }
        }
    }
}
