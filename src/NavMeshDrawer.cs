/*
 * Rebuilds a mesh from the baked NavMesh triangulation whenever the component starts or is
 * enabled, in edit mode too, and assigns it to the object's MeshFilter and MeshCollider so the
 * walkable area is visible and can be hit by raycasts.
 */
using UnityEngine;
using UnityEngine.AI;

// Class: NavMeshDrawer
// 登録されているNavMeshを再構築し、自身のメッシュに適用する
[RequireComponent( typeof( MeshFilter ) )]
[RequireComponent( typeof( MeshCollider ) )]
[RequireComponent( typeof( MeshRenderer ) )]
[ExecuteInEditMode]
public class NavMeshDrawer : MonoBehaviour
{
    // Function: Start
    void Start()
    {
        Draw();
    }


    // Function: OnEnable
    void OnEnable()
    {
        Draw();
    }


    // Function: Draw
    void Draw()
    {
        // Meshを再構築
        var nav_mesh_tri = NavMesh.CalculateTriangulation();
        var mesh = new Mesh();
        mesh.vertices = nav_mesh_tri.vertices;
        mesh.triangles = nav_mesh_tri.indices;

        // 反映
        var mesh_filter = GetComponent<MeshFilter>();
        mesh_filter.mesh = mesh;

        var mesh_collider = GetComponent<MeshCollider>();
        mesh_collider.sharedMesh = mesh;
    }
}
