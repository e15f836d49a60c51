/*
 * Builds an open-bottomed box in the target mesh: four walls hang from y = 0 down to y = -SIZE,
 * and a top face sits at y = 0, each as a four-vertex quad. CreateMesh generates each side with
 * its own texture tile from uvIndex, concatenates them with offset triangle indices, copies the
 * result into mesh and destroys the temporary meshes. Update reruns this on every call when
 * autoUpdate is set, or once when the update flag is ticked, in the editor as well.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class MeshGenerator : MonoBehaviour
{
    public Mesh mesh;

    public bool update;
    public bool autoUpdate;

    /// <summary>
    /// Texture tile for each side, indexed by side number 0 to 4; CreateMesh reads five entries.
    /// </summary>
    public int[] uvIndex;

    public float SIZE = 1;

    public int uvPatternsCount = 8;
    public float uvPadding = 0.001f;

    /// <summary>
    /// Side 4 is the top; the others are walls at z = -size, x = +size, z = +size and x = -size.
    /// Vertices 0 and 3 sit on the bottom edge and 1 and 2 on the top, which GenerateSecondUVs
    /// relies on. Sides 1 and 2 use the reverse index order of sides 0 and 3, which sets which way
    /// those faces show.
    /// </summary>
    Mesh GenerateSideMesh(int side, int uvIndex)
    {
        Mesh mesh = new Mesh();

        float size = SIZE / 2;

        Vector3[] vertices = new Vector3[4];
        int[] triangles = new int[4];

        switch (side)
        {
            case 0:
                vertices[0] = new Vector3(-size, -SIZE, -size);
                vertices[1] = new Vector3(-size, 0f, -size);
                vertices[2] = new Vector3(size, 0f, -size);
                vertices[3] = new Vector3(size, -SIZE, -size);
                triangles = new int[] { 0, 1, 2, 0, 2, 3 };
                break;
            case 1:
                vertices[0] = new Vector3(size, -SIZE, size);
                vertices[1] = new Vector3(size, 0f, size);
                vertices[2] = new Vector3(size, 0f, -size);
                vertices[3] = new Vector3(size, -SIZE, -size);
                triangles = new int[] { 0, 2, 1, 0, 3, 2 };
                break;
            case 2:
                vertices[0] = new Vector3(-size, -SIZE, size);
                vertices[1] = new Vector3(-size, 0f, size);
                vertices[2] = new Vector3(size, 0f, size);
                vertices[3] = new Vector3(size, -SIZE, size);
                triangles = new int[] { 0, 2, 1, 0, 3, 2 };
                break;
            case 3:
                vertices[0] = new Vector3(-size, -SIZE, size);
                vertices[1] = new Vector3(-size, 0f, size);
                vertices[2] = new Vector3(-size, 0f, -size);
                vertices[3] = new Vector3(-size, -SIZE, -size);
                triangles = new int[] { 0, 1, 2, 0, 2, 3 };
                break;
            case 4:
                vertices[0] = new Vector3(-size, 0f, -size);
                vertices[1] = new Vector3(-size, 0f, size);
                vertices[2] = new Vector3(size, 0f, size);
                vertices[3] = new Vector3(size, 0f, -size);
                triangles = new int[] { 0, 1, 2, 0, 2, 3 };
                break;
        }

        mesh.vertices = vertices;
        mesh.uv = GenerateUVs(uvIndex);
        mesh.uv2 = GenerateSecondUVs(side);
        mesh.triangles = triangles;

        return mesh;
    }

    /// <summary>
    /// Each input is assumed to have exactly four vertices, because indices are shifted by 4 per
    /// mesh. For example, the second quad's 0, 1, 2 become 4, 5, 6. A side with a different vertex
    /// count would misalign every later side.
    /// </summary>
    Mesh CombineMeshes(Mesh[] meshes)
    {
        List<Vector3> vertices = new List<Vector3>();
        List<Vector2> uvs = new List<Vector2>();
        List<Vector2> uvs2 = new List<Vector2>();
        List<int> triangles = new List<int>();

        int vertexCount = 0;

        foreach (Mesh sideMesh in meshes)
        {
            vertices.AddRange(sideMesh.vertices);
            uvs.AddRange(sideMesh.uv);
            uvs2.AddRange(sideMesh.uv2);

            foreach (int t in sideMesh.triangles)
            {
                triangles.Add(t + vertexCount);
            }

            vertexCount += 4;
        }

        Mesh mesh = new Mesh();
        mesh.vertices = vertices.ToArray();
        mesh.uv = uvs.ToArray();
        mesh.uv2 = uvs2.ToArray();
        mesh.triangles = triangles.ToArray();

        return mesh;
    }

    [ContextMenu("Create Mesh")]
    void CreateMesh()
    {
        mesh.Clear();

        //Left bottom, right bottom, left top, right top
        //Side0: left, topleft, topright, right
        Mesh sideMesh0 = GenerateSideMesh(0, uvIndex[0]);

        //Side1: right, topleft, topright, left
        Mesh sideMesh1 = GenerateSideMesh(1, uvIndex[1]);

        //Side2: left, topleft, topright, right
        Mesh sideMesh2 = GenerateSideMesh(2, uvIndex[2]);

        //Side3: right, topleft, topright, left
        Mesh sideMesh3 = GenerateSideMesh(3, uvIndex[3]);

        //Side4: top -> furthers away, topleft, topright, right
        Mesh sideMesh4 = GenerateSideMesh(4, uvIndex[4]);

        // Sides are appended in the order 0, 2, 3, 1, 4, so side 1's vertices occupy slots 12 to
        // 15 and the top face 16 to 19.
        Mesh combinedMesh = CombineMeshes(new Mesh[] { sideMesh0, sideMesh2, sideMesh3, sideMesh1, sideMesh4 });

        mesh.vertices = combinedMesh.vertices;
        mesh.uv = combinedMesh.uv;
        mesh.uv2 = combinedMesh.uv2;
        mesh.triangles = combinedMesh.triangles;

        // Meshes are engine objects that garbage collection does not free. DestroyImmediate is
        // used because Destroy is not allowed in edit mode, where this also runs.
        foreach (Mesh tempMesh in new Mesh[] { sideMesh0, sideMesh1, sideMesh2, sideMesh3, sideMesh4, combinedMesh })
        {
            DestroyImmediate(tempMesh);
        }
    }

    /// <summary>
    /// Walls get v = 0 on the bottom edge and v = 1 on the top edge, and the whole top face gets v
    /// = 1, so this UV set marks height up the box.
    /// </summary>
    Vector2[] GenerateSecondUVs(int side)
    {
        Vector2[] uvs = new Vector2[4];

        if (side == 4)
        {
            uvs[0] = new Vector2(0, 1);
            uvs[1] = new Vector2(0, 1);
            uvs[2] = new Vector2(1, 1);
            uvs[3] = new Vector2(1, 1);
            return uvs;
        }

        uvs[0] = new Vector2(0, 0);
        uvs[1] = new Vector2(0, 1);
        uvs[2] = new Vector2(1, 1);
        uvs[3] = new Vector2(1, 0);
        return uvs;
    }

    /// <summary>
    /// Picks a square tile in the top row of a grid with uvPatternsCount columns, inset by
    /// uvPadding on each edge. With 8 patterns, index 2 and padding 0.001, the increment is 0.125,
    /// x runs from 0.251 to 0.374 and y from 0.876 to 0.999. Indexes 0 to uvPatternsCount - 1 stay
    /// inside 0..1.
    /// </summary>
    Vector2[] GenerateUVs(int index)
    {
        //Padding for debugging purpose
        float increment = 1f / uvPatternsCount;
        
        float minX = index * increment;
        float maxX = minX + increment;

        float maxY = 1;
        float minY = maxY - increment;

        minX = minX + uvPadding;
        maxX = maxX - uvPadding;
        
        maxY = maxY - uvPadding;
        minY = minY + uvPadding;

        return new Vector2[]
        {
            new Vector2(minX, minY),
            new Vector2(minX, maxY),
            new Vector2(maxX, maxY),
            new Vector2(maxX, minY),
        };
    }

    /// <summary>
    /// With autoUpdate set, the mesh is rebuilt on every call. Otherwise update acts as a one-shot
    /// trigger that is cleared before the rebuild.
    /// </summary>
    void Update()
    {
        if (autoUpdate)
        {
            CreateMesh();
            return;
        }

        if (update)
        {
            update = false;
            CreateMesh();
        }
    }
}
