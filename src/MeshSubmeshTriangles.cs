/*
 * Holds a Mesh together with a list of submesh indexes and a list of triangle index arrays. Both
 * lists start empty, and each setter replaces a list as a whole.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

public class MeshSubmeshTriangles {
	private Mesh mesh;
	private List<int> submeshIndexes = new List<int>();
	private List<int[]> triangles = new List<int[]>();
	
	public Mesh Mesh { get { return mesh; } set { mesh = value; } }
	public List<int> SubmeshIndexes { get { return submeshIndexes; } set { submeshIndexes = value; } }
	public List<int[]> Triangles { get { return triangles; } set { triangles = value; } }
}
