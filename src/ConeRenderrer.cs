using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// Builds a flat two-triangle cone mesh at runtime and adds the filter and renderer components
/// itself.
/// </summary>
public class ConeRenderrer : MonoBehaviour
{
	private MeshRenderer _meshRenderrer;
	private MeshFilter _meshFilter;
	
	private Mesh _coneMesh;
	
	[SerializeField]
	private Material _coneMaterial;
	
	private float _coneAngle = 30.0f;

	void Awake() 
	{
		// add mesh filter
		_meshFilter = this.gameObject.AddComponent<MeshFilter>();
		// add mesh renderrer
		_meshRenderrer = this.gameObject.AddComponent<MeshRenderer>();
		
		// we have to do construct the mesh cause it's layed on the XY-plane
		_meshFilter.mesh = ConstructMesh(_coneAngle);
		_meshRenderrer.materials = new Material[] { _coneMaterial };   //add material to the meshrenderrer
	}
	
	private Mesh ConstructMesh(float angle) 
	{
		// new mesh
		Mesh _coneMesh = new Mesh(); // new mesh XY
		_coneMesh.name = "ConeMesh";
		
		float halfAngle = angle/2f;
		
		List<Vector3> verts = new List<Vector3>();
		List<Vector2> uv = new List<Vector2>();
		List<int> tris = new List<int>();
		
		Vector3 up = Vector3.forward;
		Vector3 left = new Vector3(Mathf.Sin(halfAngle * Mathf.Deg2Rad), Mathf.Cos(halfAngle * Mathf.Deg2Rad), 0);
		Vector3 right = new Vector3(-Mathf.Sin(halfAngle * Mathf.Deg2Rad), Mathf.Cos(halfAngle * Mathf.Deg2Rad), 0);
		
		//Orig
		verts.Add(Vector3.zero);    //Vertex 0
		verts.Add(left);            //Vertex 1
		verts.Add(up);              //Vertex 2
		verts.Add(Vector3.zero);//3
		verts.Add(up);//4
		verts.Add(right);//5
		
		Vector2 bottomLeft = new Vector2(0.0f, 0.0f);
		Vector2 bottomRight = new Vector2(1.0f, 0.0f);
		Vector2 topRight = new Vector2(1.0f, 1.0f);
		Vector2 topLeft = new Vector2(0.0f, 1.0f);
		uv.Add(bottomLeft);
		uv.Add(bottomRight);
		uv.Add(topRight);
		uv.Add(bottomLeft);
		uv.Add(topRight);
		uv.Add(topLeft);
		
		//        vertices x3
		tris.Add(0);
		tris.Add(1);
		tris.Add(2);
		tris.Add(3);
		tris.Add(4);
		tris.Add(5);
		
		// _coneMesh setters
		_coneMesh.vertices = verts.ToArray();
		_coneMesh.uv = uv.ToArray();
		_coneMesh.triangles = tris.ToArray();
		
		_coneMesh.RecalculateNormals();
		
		return _coneMesh;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	
	}
}
