/*
 * Collects submeshes with their transforms and materials, then bakes them into as few combined
 * meshes as a limit of 65534 vertices and triangles allows. Callers feed entries through the Add
 * overloads, may check canAddMesh first, and then call Merge, which fills the four public result
 * arrays. Merge splits entries into opaque and transparent groups by render queue and sorts each
 * group so equal materials sit together. It then fuses neighbours with matching materials into
 * single-submesh meshes and packs what remains into meshes whose submeshes line up one-to-one with
 * the material arrays.
 */
namespace Garveto
{
    /// <summary>
    /// メッシュの統合群
    /// </summary>
    public class RenderMergeMeshGroup
    {
        /// <summary>
        /// マージ情報
        /// </summary>
        public struct MeshData
        {
            /// <summary>
            /// One distinct mesh and transform pair; canAddMesh sums vertex and triangle counts
            /// over these to budget the group.
            /// </summary>
            public UnityEngine.Mesh m_mesh;
            public UnityEngine.Matrix4x4 m_transform;
        }

        /// <summary>
        /// 結合データ
        /// </summary>
        public struct CombineData
        {
            /// <summary>
            /// One submesh to be drawn: m_subMeshIndex selects a submesh of m_mesh and m_material
            /// is the material it renders with. After a fusion in MergeCombineData the mesh is a
            /// new combined mesh with submesh 0 and an identity transform.
            /// </summary>
            public UnityEngine.Mesh m_mesh;
            public int m_subMeshIndex;
            public UnityEngine.Matrix4x4 m_transform;
            public UnityEngine.Material m_material;
        }
        /// <summary>
        /// Every submesh passed to Add, in call order; Merge reads it but does not clear it, so a
        /// second Merge rebuilds from all entries added so far.
        /// </summary>
        System.Collections.Generic.List<CombineData> m_combineData = new System.Collections.Generic.List<CombineData>();
        /// <summary>
        /// Distinct mesh and transform pairs, read only by the capacity checks in canAddMesh.
        /// </summary>
        System.Collections.Generic.List<MeshData> m_meshData = new System.Collections.Generic.List<MeshData>();
        /// <summary>
        /// Merge results: index k of each mesh array pairs with index k of the matching material
        /// array, and submesh s of that mesh is drawn with material s.
        /// </summary>
        public UnityEngine.Mesh[] m_mergeOpaqueMesh;
        public UnityEngine.Material[][] m_mergeOpaqueMaterial;
        public UnityEngine.Mesh[] m_mergeTransparentMesh;
        public UnityEngine.Material[][] m_mergeTransparentMaterial;

        /// <summary>
        /// Comparers for the opaque and transparent sorts, created on first use in Merge and then
        /// shared by all instances.
        /// </summary>
        static System.Comparison<CombineData> dbs;
        static System.Comparison<CombineData> dbt;

        /// <summary>
        /// 結合データのマージを試みます
        /// </summary>
        private bool MergeCombineData( ref CombineData a, ref CombineData b )
        {
            // Only entries whose materials RenderUtility.IsSameMaterial accepts as equal can be
            // fused, because the result has one submesh and so one material.
            if ( RenderUtility.IsSameMaterial( a.m_material, b.m_material ) == false ) {
                return false;
            }

            // Refuses a fusion whose combined vertex count would reach 65534; for example 40000 +
            // 30000 = 70000 is rejected, while 30000 + 20000 = 50000 passes.
            if ( a.m_mesh.vertexCount + b.m_mesh.vertexCount >= 65534 ) {
                return false;
            }

            // The same limit is applied to triangle counts, taken from each whole mesh's triangles
            // array divided by three.
            if ( a.m_mesh.triangles.Length / 3 + b.m_mesh.triangles.Length / 3 >= 65534 ) {
                return false;
            }

            UnityEngine.Mesh mesh = new UnityEngine.Mesh();
            UnityEngine.CombineInstance[] merge_mesh = new UnityEngine.CombineInstance[2];

            merge_mesh[0] = new UnityEngine.CombineInstance();
            merge_mesh[0].mesh = a.m_mesh;
            merge_mesh[0].subMeshIndex = a.m_subMeshIndex;
            merge_mesh[0].transform = a.m_transform;

            merge_mesh[1] = new UnityEngine.CombineInstance();
            merge_mesh[1].mesh = b.m_mesh;
            merge_mesh[1].subMeshIndex = b.m_subMeshIndex;
            merge_mesh[1].transform = b.m_transform;

            // mergeSubMeshes true folds both inputs into one submesh and useMatrices true bakes
            // each transform into the vertices, which is why a then gets submesh 0 and the
            // identity matrix.
            mesh.CombineMeshes( merge_mesh, true, true );

            a.m_mesh = mesh;
            a.m_subMeshIndex = 0;
            a.m_transform = UnityEngine.Matrix4x4.identity;

            // b is emptied so the caller can drop it; Merge removes it from its list right after.
            b.m_mesh = null;
            b.m_subMeshIndex = 0;
            b.m_transform = UnityEngine.Matrix4x4.identity;
            b.m_material = null;

            return true;
        }

        /// <summary>
        /// データの追加が可能かどうか
        /// </summary>
        public bool canAddMesh( UnityEngine.Mesh mesh, UnityEngine.Matrix4x4 transform )
        {
            // A pair already recorded with the same mesh and transform adds nothing to the budget,
            // so it is accepted without counting.
            for ( int i = 0; i < m_meshData.Count; ++i ) {
                if ( m_meshData[i].m_mesh != mesh ) {
                    continue;
                }
                if ( m_meshData[i].m_transform != transform ) {
                    continue;
                }
                return true;
            }

            // Sums vertices over the recorded pairs, not over m_combineData, so several submeshes
            // of one placed mesh count once; for example 60000 recorded plus a 6000-vertex mesh
            // gives 66000 and returns false.
            int total_vertex = 0;
            for ( int i = 0; i < m_meshData.Count; ++i ) {
                total_vertex += m_meshData[i].m_mesh.vertexCount;
            }
            if ( total_vertex + mesh.vertexCount >= 65534 ) {
                return false;
            }

            // Triangle budget, counted over the recorded pairs the same way as the vertex budget.
            int total_vertex_index = 0;
            for ( int i = 0; i < m_meshData.Count; ++i ) {
                total_vertex_index += (m_meshData[i].m_mesh.triangles.Length / 3);
            }
            if ( total_vertex_index + mesh.triangles.Length / 3 >= 65534 ) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// データの追加
        /// サブメッシュ単位で渡す必要があります
        /// </summary>
        public bool Add( UnityEngine.Mesh mesh, int subMeshIndex, UnityEngine.Matrix4x4 transform, UnityEngine.Material material )
        {
            // The submesh is recorded on every call, even one canAddMesh would refuse; no limit is
            // checked here and the method returns true.
            CombineData combine_data = new CombineData();
            combine_data.m_mesh = mesh;
            combine_data.m_subMeshIndex = subMeshIndex;
            combine_data.m_transform = transform;
            combine_data.m_material = material;
            m_combineData.Add( combine_data );

            bool is_find = false;
            // Adds the mesh and transform as a new pair only when no equal pair exists, so several
            // submeshes of the same placed mesh share one entry.
            for ( int i = 0; i < m_meshData.Count; ++i ) {
                MeshData tmp = m_meshData[i];
                if ( tmp.m_mesh != mesh ) {
                    continue;
                }
                if ( m_meshData[i].m_transform != transform ) {
                    continue;
                }
                is_find = true;
            }

            if ( is_find == false ) {
                MeshData add_mesh_data = new MeshData();
                add_mesh_data.m_mesh = mesh;
                add_mesh_data.m_transform = transform;
                m_meshData.Add( add_mesh_data );
            }

            return true;
        }

        /// <summary>
        /// データの追加 
        /// サブメッシュを全登録する
        /// </summary>
        public bool Add( UnityEngine.Mesh mesh, UnityEngine.Matrix4x4 transform, UnityEngine.Material[] materials )
        {
            // A null mesh is rejected before subMeshCount is read.
            if ( mesh == null ) {
                return false;
            }

            bool add_flag = false;
            // Registers submesh i with materials[i], so the array needs at least subMeshCount
            // entries; the result is true once any submesh was added.
            for ( int i = 0; i < mesh.subMeshCount; ++i ) {
                if ( Add( mesh, i, transform, materials[i] ) ) {
                    add_flag = true;
                }
            }

            return add_flag;
        }

        /// <summary>
        /// データの追加 
        /// </summary>
        public bool Add( UnityEngine.MeshFilter mesh_filter, UnityEngine.Matrix4x4 transform, UnityEngine.Material[] materials )
        {
            if ( mesh_filter == null ) {
                return false;
            }

            // Passes the filter's mesh property on with the same transform and materials.
            return Add( mesh_filter.mesh, transform, materials );
        }

        /// <summary>
        /// データの結合を実行する
        /// </summary>
        public void Merge()
        {
            // Results of an earlier Merge are dropped first, so with no entries all four arrays
            // stay null.
            m_mergeOpaqueMesh = null;
            m_mergeOpaqueMaterial = null;
            m_mergeTransparentMesh = null;
            m_mergeTransparentMaterial = null;

            if ( m_combineData.Count <= 0 ) {
                return;
            }

            System.Collections.Generic.List<CombineData>[] combine_data = new System.Collections.Generic.List<CombineData>[2];
            combine_data[0] = new System.Collections.Generic.List<CombineData>();
            combine_data[1] = new System.Collections.Generic.List<CombineData>();
            // Entries without a material are skipped; render queue 2500 and below goes to the
            // opaque list at index 0, higher queues to the transparent list at index 1.
            for ( int i = 0; i < m_combineData.Count; ++i ) {
                if ( m_combineData[i].m_material == null ) {
                    continue;
                }
                if ( m_combineData[i].m_material.renderQueue <= 2500 ) {
                    combine_data[0].Add( m_combineData[i] );
                }
                else {
                    combine_data[1].Add( m_combineData[i] );
                }
            }

            if ( combine_data[0].Count > 0 ) {
                // Equal materials compare as 0 and others order by instance ID, so entries sharing
                // a material end up adjacent after the sort.
                dbs = dbs ?? new System.Comparison<CombineData>( ( x, y ) =>
                {
                    if ( RenderUtility.IsSameMaterial( x.m_material, y.m_material ) ) {
                        return 0;
                    }
                    if ( x.m_material.GetInstanceID() < y.m_material.GetInstanceID() ) {
                        return -1;
                    }
                    return 1;
                } );
                combine_data[0].Sort( dbs );
            }

            if ( combine_data[1].Count > 0 ) {
                dbt = dbt ?? new System.Comparison<CombineData>( ( x, y ) =>
                {
                    if ( RenderUtility.IsSameMaterial( x.m_material, y.m_material ) ) {
                        return 0;
                    }
                    if ( x.m_material.GetInstanceID() < y.m_material.GetInstanceID() ) {
                        return -1;
                    }
                    return 1;
                } );
                combine_data[1].Sort( dbt );
            }

            // Repeatedly scans each list for the first adjacent pair MergeCombineData can fuse;
            // after a fusion the scan restarts from the start and ends once a full pass fuses
            // nothing. For example three small entries with material A collapse into one entry.
            for ( int i = 0; i < combine_data.Length; ++i ) {
                bool merging_flag = false;
                do {
                    merging_flag = false;
                    for ( int j = 0; j < combine_data[i].Count - 1; ++j ) {
                        CombineData a = combine_data[i][j];
                        CombineData b = combine_data[i][j + 1];
                        if ( MergeCombineData( ref a, ref b ) ) {
                            // Both modified copies are written back before the removal, because
                            // CombineData is a struct and a and b are local copies.
                            combine_data[i][j] = a;
                            combine_data[i][j + 1] = b;
                            combine_data[i].RemoveAt( j + 1 );
                            merging_flag = true;
                            break;
                        }
                    }
                } while ( merging_flag );
            }

            // Packs each list into chunks: an entry starts a new chunk when adding it would bring
            // the running vertex or triangle count to 65534, and the last entry closes the final
            // chunk.
            for ( int j = 0; j < 2; ++j ) {
                System.Collections.Generic.List<System.Collections.Generic.List<UnityEngine.CombineInstance>> merge_mesh_list = new System.Collections.Generic.List<System.Collections.Generic.List<UnityEngine.CombineInstance>>();
                System.Collections.Generic.List<System.Collections.Generic.List<UnityEngine.Material>> merge_material_list = new System.Collections.Generic.List<System.Collections.Generic.List<UnityEngine.Material>>();
                System.Collections.Generic.List<UnityEngine.CombineInstance> merge_mesh = null;
                System.Collections.Generic.List<UnityEngine.Material> merge_material = null;
                int total_vertex_count = 0;
                int total_vertex_index = 0;
                for ( int i = 0; i < combine_data[j].Count; ++i ) {
                    UnityEngine.CombineInstance combine = new UnityEngine.CombineInstance();
                    combine.mesh = combine_data[j][i].m_mesh;
                    combine.subMeshIndex = combine_data[j][i].m_subMeshIndex;
                    combine.transform = combine_data[j][i].m_transform;

                    // The merge_mesh != null test keeps the first entry from flushing an empty
                    // chunk, so an entry over the limit on its own still gets a chunk. Example:
                    // entries of 40000 and 30000 vertices total 70000, so the second starts a new
                    // chunk.
                    if ( merge_mesh != null && ( total_vertex_count + combine_data[j][i].m_mesh.vertexCount >= 65534 || ( total_vertex_index + combine_data[j][i].m_mesh.triangles.Length / 3 ) >= 65534 ) ) {
                        total_vertex_count = 0;
                        total_vertex_index = 0;
                        merge_mesh_list.Add( merge_mesh );
                        merge_material_list.Add( merge_material );
                        merge_mesh = null;
                        merge_material = null;
                    }

                    if ( merge_mesh == null ) {
                        merge_material = new System.Collections.Generic.List<UnityEngine.Material>();
                        merge_mesh = new System.Collections.Generic.List<UnityEngine.CombineInstance>();
                    }
                    // Materials are added in step with the CombineInstance entries so each submesh
                    // keeps its material index.
                    merge_material.Add( combine_data[j][i].m_material );
                    merge_mesh.Add( combine );
                    total_vertex_count += combine_data[j][i].m_mesh.vertexCount;
                    total_vertex_index += ( combine_data[j][i].m_mesh.triangles.Length / 3 );

                    if ( i == combine_data[j].Count - 1 ) {
                        merge_mesh_list.Add( merge_mesh );
                        merge_material_list.Add( merge_material );
                        merge_mesh = null;
                        merge_material = null;
                    }
                }

                // With mergeSubMeshes false each CombineInstance becomes its own submesh, matching
                // the material array built for the same chunk; an empty list yields zero-length
                // arrays rather than null.
                if ( j == 0 ) {
                    m_mergeOpaqueMesh = new UnityEngine.Mesh[merge_mesh_list.Count];
                    for ( int i = 0; i < merge_mesh_list.Count; ++i ) {
                        m_mergeOpaqueMesh[i] = new UnityEngine.Mesh();
                        m_mergeOpaqueMesh[i].CombineMeshes( merge_mesh_list[i].ToArray(), false, true );
                    }
                    m_mergeOpaqueMaterial = new UnityEngine.Material[merge_material_list.Count][];
                    for ( int i = 0; i < merge_material_list.Count; ++i ) {
                        m_mergeOpaqueMaterial[i] = merge_material_list[i].ToArray();
                    }
                }
                else {
                    m_mergeTransparentMesh = new UnityEngine.Mesh[merge_mesh_list.Count];
                    for ( int i = 0; i < merge_mesh_list.Count; ++i ) {
                        m_mergeTransparentMesh[i] = new UnityEngine.Mesh();
                        m_mergeTransparentMesh[i].CombineMeshes( merge_mesh_list[i].ToArray(), false, true );
                    }
                    m_mergeTransparentMaterial = new UnityEngine.Material[merge_material_list.Count][];
                    for ( int i = 0; i < merge_material_list.Count; ++i ) {
                        m_mergeTransparentMaterial[i] = merge_material_list[i].ToArray();
                    }
                }
            }
        }
    }
}
