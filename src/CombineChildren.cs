/*
 * At start, merges the meshes of every enabled child renderer into one mesh per shared material,
 * then hides the source renderers. Each child mesh is recorded in a hashtable keyed by material,
 * along with its transform relative to this object and a submesh index. Each material's group is
 * then passed to MeshCombineUtility.Combine. With a single material the result goes on this
 * object; with several materials a new child object is built for each one.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour
{
    public bool generateTriangleStrips = true;

    void Start()
    {
        MeshFilter[] filters = GetComponentsInChildren<MeshFilter>();
        // Taken once before the loop. Multiplying it by each child's localToWorldMatrix puts the
        // child's vertices in this object's local space, so the merged mesh lines up under this
        // transform.
        Matrix4x4 myTransform = transform.worldToLocalMatrix;
        System.Collections.Hashtable materialToMesh = new System.Collections.Hashtable();

        for (int i = 0; i < filters.Length; i++)
        {
            MeshFilter filter = filters[i];
            Renderer curRenderer = filters[i].renderer;
            MeshCombineUtility.MeshInstance combine = new MeshCombineUtility.MeshInstance();
            combine.mesh = filter.sharedMesh;

            if (curRenderer != null && curRenderer.enabled && combine.mesh != null)
            {
                combine.transform = myTransform * filter.transform.localToWorldMatrix;

                Material[] materials = curRenderer.sharedMaterials;
                for (int m = 0; m < materials.Length; m++)
                {
                    // Materials beyond the mesh's submesh count reuse the last submesh. For
                    // example, 3 materials on a 2-submesh mesh give indices 0, 1, 1.
                    combine.subMeshIndex = System.Math.Min(m, combine.mesh.subMeshCount - 1);

                    // The Hashtable indexer returns null for a key it does not hold, which sends
                    // the first mesh for each material down the branch that creates a new list.
                    ArrayList combines = (ArrayList)materialToMesh[materials[m]];
                    if (combines != null)
                    {
                        combines.Add(combine);
                    }
                    else
                    {
                        combines = new ArrayList();
                        combines.Add(combine);
                        materialToMesh.Add(materials[m], combines);
                    }
                }
                // Only renderers that contributed are hidden; disabled or meshless renderers are
                // left as they were.
                curRenderer.enabled = false;
            }

        }

        foreach (DictionaryEntry de in materialToMesh)
        {
            ArrayList elements = (ArrayList)de.Value;
            MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility.MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance));

            // We have a maximum of one material, so just attach the mesh to our own game object
            if (materialToMesh.Count == 1)
            {
                // Make sure we have a mesh filter & renderer
                if (GetComponent(typeof(MeshFilter)) == null)
                    gameObject.AddComponent(typeof(MeshFilter));

                // Components are added only if missing, so an existing MeshFilter and MeshRenderer
                // on this object are reused.
                if (!GetComponent("MeshRenderer"))
                    gameObject.AddComponent("MeshRenderer");

                MeshFilter filter = (MeshFilter)GetComponent(typeof(MeshFilter));
                filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
                // GetComponentsInChildren includes this object, so its own renderer may have been
                // disabled above; it is given the single material and switched back on.
                renderer.material = (Material)de.Key;
                renderer.enabled = true;
            }
            // We have multiple materials to take care of, build one mesh / gameobject for each material
            // and parent it to this object
            else
            {
                GameObject go = new GameObject("Combined mesh");
                // Each new object gets an identity local transform under this one, matching the
                // space the instance matrices were built in.
                go.transform.parent = transform;
                go.transform.localScale = Vector3.one;
                go.transform.localRotation = Quaternion.identity;
                go.transform.localPosition = Vector3.zero;
                go.AddComponent(typeof(MeshFilter));
                go.AddComponent("MeshRenderer");
                go.renderer.material = (Material)de.Key;
                MeshFilter filter = (MeshFilter)go.GetComponent(typeof(MeshFilter));
                filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
            }
        }
    }
}
