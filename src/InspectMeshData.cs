/*
 * Copies a mesh's vertices, both UV sets and triangle indices into public arrays for inspection
 * when the context menu item runs.
 */
using UnityEngine;

[ExecuteInEditMode]
public class InspectMeshData : MonoBehaviour
{
    public Mesh mesh;
    public bool autoUpdate;

    public Vector3[] _vectors;
    public Vector2[] _uvs;
    public Vector2[] _uvs2;
    public int[] _triangles;

    [ContextMenu("Update Mesh Data")]
    void UpdateMeshData()
    {
        _vectors = mesh.vertices;
        _uvs = mesh.uv;
        _uvs2 = mesh.uv2;
        _triangles = mesh.triangles;
    }
}
