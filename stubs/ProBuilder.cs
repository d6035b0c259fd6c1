// Stand-in for the ProBuilder pieces that HighlightNearestFace calls (ProBuilder2.Common): a plane
// generator that builds a real grid of quads, and faces that keep their colour and material. No mesh is drawn.
using UnityEngine;

namespace ProBuilder2.Common
{
    public enum Axis
    {
        Up
    }

    public enum RefreshMask
    {
        All
    }

    public class pb_Face
    {
        public int[] distinctIndices;
        public Material material;
        public Color color = Color.white;
    }

    public class pb_Object : Component
    {
        public Vector3[] vertices;
        public pb_Face[] faces;

        public void SetFaceMaterial(pb_Face[] faces, Material material)
        {
            foreach (pb_Face face in faces)
                face.material = material;
        }

        public void SetFaceColor(pb_Face face, Color color)
        {
            face.color = color;
        }

        /// <summary>Nothing to rebuild: the faces are the mesh.</summary>
        public void ToMesh()
        {
        }

        public void Refresh(RefreshMask mask)
        {
        }

        public void RefreshColors()
        {
        }
    }

    public static class pb_Constant
    {
        public static readonly Material DefaultMaterial = new Material { name = "Default" };
    }

    public static class pb_ShapeGenerator
    {
        /// <summary>
        /// A new object holding a width by height plane facing up, centred on its origin, cut into
        /// (widthCuts + 1) by (heightCuts + 1) quads of four vertices each (smooth only shares normals).
        /// </summary>
        public static pb_Object PlaneGenerator(float width, float height, int widthCuts, int heightCuts, Axis axis, bool smooth)
        {
            pb_Object plane = new GameObject("Plane").AddComponent<pb_Object>();
            int columns = widthCuts + 1, rows = heightCuts + 1;
            plane.vertices = new Vector3[columns * rows * 4];
            plane.faces = new pb_Face[columns * rows];
            for (int row = 0; row < rows; row++)
            {
                for (int column = 0; column < columns; column++)
                {
                    int face = row * columns + column;
                    float x = width * column / columns - width / 2, z = height * row / rows - height / 2;
                    float x1 = x + width / columns, z1 = z + height / rows;
                    plane.vertices[face * 4] = new Vector3(x, 0, z);
                    plane.vertices[face * 4 + 1] = new Vector3(x1, 0, z);
                    plane.vertices[face * 4 + 2] = new Vector3(x, 0, z1);
                    plane.vertices[face * 4 + 3] = new Vector3(x1, 0, z1);
                    plane.faces[face] = new pb_Face { distinctIndices = new[] { face * 4, face * 4 + 1, face * 4 + 2, face * 4 + 3 } };
                }
            }
            return plane;
        }
    }
}
