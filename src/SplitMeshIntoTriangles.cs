/*
 * Shatters this object's mesh into flying triangles when it is enabled, or clicked while still
 * visible. A coroutine copies triangles into single-triangle objects with their own renderer,
 * collider and exploding rigidbody, then hides the original. After 0.8 s it destroys the mesh and
 * the object, and each piece expires on its own timer.
 */
using UnityEngine;
using System.Collections;

public class SplitMeshIntoTriangles : MonoBehaviour {

	public Transform _PositionToCreate;

	// Use this for initialization
	void Start () 
	{

	}
	void OnEnable()
	{
		StartCoroutine(SplitMesh());
	}
	
	IEnumerator SplitMesh()
	{
		MeshFilter MF = GetComponent<MeshFilter>();
		MeshRenderer MR = GetComponent<MeshRenderer>();
		
		Mesh M = MF.mesh;
		Vector3[] verts = M.vertices;
		Vector3[] normals = M.normals;
		Vector2[] uvs = M.uv;
		for (int submesh = 0; submesh < M.subMeshCount ; submesh++)
			 {
			    int[] indices = M.GetTriangles(submesh);
			    // Stepping 15 indices takes every fifth triangle; i stays a multiple of 3, so i+2
			    // is in range, and the name uses i/3, e.g. i = 15 gives "Triangle5".
			    for (int i = 0; i < indices.Length; i+=15)
					{
			        	Vector3[] newVerts =new  Vector3[3];
			        	Vector3[] newNormals =new  Vector3[3];
			        	Vector2[] newUvs =new  Vector2[3];
			        	for (int n = 0; n < 3; n++)
							{
				            int index = indices[i + n];
				            newVerts[n] = verts[index];
				            newUvs[n] = uvs[index];
				            newNormals[n] = normals[index];
				        	}
			        
						 Mesh mesh = new Mesh();
						 
					     mesh.vertices = newVerts;
					     mesh.normals  = newNormals;
					     mesh.uv = newUvs;
						// Listing the triangle in both windings makes it visible from either side.
						mesh.triangles =new int[] {0,1,2,2,1,0};
						
						GameObject GO = new GameObject("Triangle" + (i / 3));
						// Each piece starts at _PositionToCreate turned -90° on x, with its
						// vertices taken as they are from the source mesh's local coordinates.
						GO.transform.position = _PositionToCreate.position;
						GO.transform.eulerAngles = new Vector3(-90,0,0);
					     
					     GO.transform.localScale = new Vector3(1,1,1);
					     GO.AddComponent<MeshRenderer>().material = MR.materials[submesh];
					     GO.AddComponent<MeshFilter>().mesh = mesh;
					     GO.AddComponent <SphereCollider>();
					     // The explosion is centred on this object, with force 100 and radius 50.
					     // Each piece lives between 1 and 2.5 s, and its mesh goes with it.
					     GO.AddComponent<Rigidbody>().AddExplosionForce(100,transform.position,50);
					     float life = 1+Random.Range(0,1.5f);
					     Destroy(GO,life);
					     Destroy(mesh,life);
				    	}
			 }
			 // Hiding the renderer makes OnMouseDown refuse a second split during the 0.8 s wait.
			 MR.enabled = false;
			  yield return new WaitForSeconds(0.8f);
			 Destroy(M);
			 Destroy(gameObject);
		
		
		
		
	}
	
	void OnMouseDown()
	{
		if(GetComponent<MeshRenderer>().enabled)
			StartCoroutine(SplitMesh());
	}
}
