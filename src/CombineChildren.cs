/*
 * Merges every enabled, mesh-bearing renderer under this object, its own included, into one mesh
 * per shared material when the scene starts. Start groups each renderer's submeshes by material in
 * a Hashtable, hides the source renderers, then builds combined meshes through
 * MeshCombineUtility.Combine. With a single material the result replaces this object's own mesh;
 * with several, each material gets a new child object.
 */
#pragma warning disable 0168
#pragma warning disable 0219

using UnityEngine; 
using System.Collections; 

[AddComponentMenu("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour {
	void Start () {
		Component[] filters = GetComponentsInChildren(typeof(MeshFilter)); 	
		// Multiplying this inverse by each child's localToWorld gives a child-to-this-object
		// matrix, so combined vertices end up in this object's local space.
		Matrix4x4 myTransform = transform.worldToLocalMatrix; 
		System.Collections.Hashtable materialToMesh = new System.Collections.Hashtable(); 
		
		for (int i=0;i<filters.Length;i++) {
			MeshFilter filter = (MeshFilter)filters[i]; 
			Renderer curRenderer = filters[i].GetComponent<Renderer>(); 
			MeshCombineUtility.MeshInstance instance = new MeshCombineUtility.MeshInstance (); 
			instance.mesh = filter.sharedMesh; 
			
			// Disabled renderers and filters with no mesh are skipped and stay as they are.
			if (curRenderer!=null && curRenderer.enabled && instance.mesh!=null) {
				instance.transform = myTransform * filter.transform.localToWorldMatrix; 
				
				Material[] materials = curRenderer.sharedMaterials; 
				for (int m=0;m<materials.Length;m++) {
					// Materials beyond the submesh count reuse the last submesh: with 3 materials
					// and 2 submeshes, material index 2 takes submesh 1.
					instance.subMeshIndex = System.Math.Min(m, instance.mesh.subMeshCount - 1); 
					ArrayList objects = (ArrayList)materialToMesh[materials[m]]; 
					if (objects != null) {
						objects.Add(instance); 
					}
					else {
						objects = new ArrayList (); 
						objects.Add(instance); 
						materialToMesh.Add(materials[m], objects); 
					}
				}
				// The source renderer is hidden so only the combined mesh draws; its GameObject
				// stays in place.
				curRenderer.enabled = false; 
			}
		}
		
		foreach (DictionaryEntry de in materialToMesh) {
			ArrayList elements = (ArrayList)de.Value; 
			MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility.MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance)); 
			
			// We have a maximum of one material, so just attach the mesh to our own game object
 			if (materialToMesh.Count == 1) {
 				// Make sure we have a mesh filter & renderer
				if (GetComponent(typeof(MeshFilter)) == null)
					gameObject.AddComponent(typeof(MeshFilter));
				// Components are added only when missing, since this object's own filter and
				// renderer may already have been among the sources.
				if (!this.GetComponent("MeshRenderer"))
					gameObject.AddComponent<MeshRenderer>();
				
				// This filter's mesh is overwritten, but its earlier shared mesh was already taken
				// into instances if it was a source.
				MeshFilter filter = (MeshFilter)GetComponent(typeof(MeshFilter)); 
 				filter.mesh = MeshCombineUtility.Combine(instances); 
 				GetComponent<Renderer>().material = (Material)de.Key; 
 				// Re-enabling is needed because this object's renderer was disabled above if it
 				// was one of the sources.
 				GetComponent<Renderer>().enabled = true; 
			}
			else {
				// Create a new GameObject for each material
				GameObject go = new GameObject ("Combined mesh"); 
				// An identity local transform under this object matches the space the vertices
				// were transformed into, so the combined mesh lines up with the originals.
				go.transform.parent = transform; 
				go.transform.localScale = Vector3.one; 
				go.transform.localRotation = Quaternion.identity; 
				go.transform.localPosition = Vector3.zero; 
				go.AddComponent(typeof(MeshFilter)); 
				go.AddComponent<MeshRenderer>(); 
				go.GetComponent<Renderer>().material = (Material)de.Key; 
				MeshFilter filter = (MeshFilter)go.GetComponent(typeof(MeshFilter)); 
				filter.mesh = MeshCombineUtility.Combine(instances); 
			}
		}
	}
}
