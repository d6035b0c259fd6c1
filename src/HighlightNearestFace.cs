/*
 * Start builds a 25 by 25 ProBuilder plane with sides of length travel, moves it by half travel on
 * x and z, and points the main camera at it. Each Update moves this object along a Perlin noise
 * path at height 2. It then paints the previously highlighted face white, finds the face whose
 * vertex-averaged center is nearest this object, and paints that face blue.
 */
using UnityEngine;
using ProBuilder2.Common;

public class HighlightNearestFace : MonoBehaviour
{

    private pb_Object target;
    private pb_Face nearest;
    public float travel = 50f;
    public float speed = .2f;

    void Start()
    {
        target = pb_ShapeGenerator.PlaneGenerator(travel, travel, 25, 25, Axis.Up, false);
        target.SetFaceMaterial(target.faces, pb_Constant.DefaultMaterial);
        target.transform.position = new Vector3(travel * .5f, 0, travel * .5f);
        target.ToMesh();
        target.Refresh(RefreshMask.All);

        Camera c = Camera.main;
        c.transform.position = new Vector3(25, 40, 0);
        c.transform.localRotation = Quaternion.Euler(new Vector3(65, 0, 0));
    }

    void Update()
    {
        float ff = Time.time * speed;
        // PerlinNoise stays roughly between 0 and 1, so the position stays roughly inside the
        // plane's travel square. The second sample is offset by 1 so that x and z move
        // independently.
        Vector3 v = new Vector3(Mathf.PerlinNoise(ff, ff) * travel, 2, Mathf.PerlinNoise(ff + 1, ff + 1) * travel);
        this.transform.position = v;

        if (target == null)
        {
            Debug.LogWarning("Missing the ProBuilder Mesh target!");
            return;
        }

        // Distances are measured in the plane's local space, the same space FaceCenter reads the
        // vertices in.
        Vector3 local = target.transform.InverseTransformPoint(this.transform.position);

        if (nearest != null)
        {
            target.SetFaceColor(nearest, Color.white);
        }

        int fCount = target.faces.Length;
        float distance = Mathf.Infinity;

        nearest = target.faces[0];
        // This is a linear scan over all faces. The strict less-than keeps the earliest face when
        // two faces tie.
        for (int i = 0; i < fCount; i++)
        {
            float d = Vector3.Distance(local, FaceCenter(target, target.faces[i]));

            if (d < distance)
            {
                distance = d;
                nearest = target.faces[i];
            }
        }

        target.SetFaceColor(nearest, Color.blue);
        // Both color changes reach the mesh only through this refresh.
        target.RefreshColors();
    }


    /// <summary>
    /// Averages the face's distinct vertices, so shared corners count once. For corners at (0,0,0),
    /// (2,0,0), (0,0,2) and (2,0,2), the center is (1,0,1).
    /// </summary>
    Vector3 FaceCenter(pb_Object pb, pb_Face face)
    {
        Vector3[] vertices = pb.vertices;
        Vector3 ctr = Vector3.zero;
        foreach (int i in face.distinctIndices)
        {
            ctr.x += vertices[i].x;
            ctr.y += vertices[i].y;
            ctr.z += vertices[i].z;
        }
        float count = face.distinctIndices.Length;
        ctr.x /= count;
        ctr.y /= count;
        ctr.z /= count;

        return ctr;
    }
}
