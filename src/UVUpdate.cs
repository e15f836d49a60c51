/*
 * Writes the inspector-edited uvs and uvs2 arrays into the mesh, either from the context menu or
 * on every Update while autoUpdate is set. The two generator methods build the same four-corner
 * layouts as MeshGenerator's wall UVs.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UVUpdate : MonoBehaviour
{
    public Mesh mesh;

    public bool autoUpdate;

    public int uvIndex;
    public int uvPatternsCount = 8;

    public float uvPadding = 0.001f;

    public Vector2[] uvs;
    public Vector2[] uvs2;

    [ContextMenu("Update Mesh")]
    void UpdateMesh()
    {
        // Each array needs one entry per mesh vertex for the mesh to accept it.
        mesh.uv = uvs;
        mesh.uv2 = uvs2;
    }

    Vector2[] GenerateSecondUV()
    {
        return new Vector2[]
        {
            new Vector2(0,0),
            new Vector2(0,1),
            new Vector2(1,1),
            new Vector2(1,0),
        };
    }

    /// <summary>
    /// Uses the same tile computation as MeshGenerator.GenerateUVs: a tile in the top row of a grid
    /// uvPatternsCount wide, inset by uvPadding.
    /// </summary>
    Vector2[] CalculateFirstUV(int index)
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

    void Update()
    {
        if (autoUpdate)
        {
            UpdateMesh();
        }
    }
}
