/*
 * Value type holding a decal's orientation frame and UV settings. The three axis setters normalize
 * their input, so stored axes are unit length. UVParams swaps an all-zero value for a default, so
 * an unset struct reads as usable parameters.
 */
using UnityEngine;
using System.Xml.Serialization;

public struct DecalBasis {
	private Vector3 _tangent;
	private Vector3 _binormal;
	private Vector3 _normal;
	private Vector4 _uvParams;
	private Vector3 _rand;
	
	public Vector3 Tangent { get { return _tangent; } set { _tangent = value.normalized; } }
	public Vector3 Binormal { get { return _binormal; } set { _binormal = value.normalized; } }
	public Vector3 Normal { get { return _normal; } set { _normal = value.normalized; } }
	
	/// <summary>
	/// xy is scaleVec, z is rotation, w is which texture to use
	/// (since GetZero can't create zero value for Vector4, we use
	/// scale 1, rotation 0, so if encounter 0, we create by hand)
	/// </summary>
	public Vector4 UVParams {
		// An all-zero field reads as scale 1, rotation 0, texture 0, so an explicitly stored zero
		// vector can never be read back.
		get { return (_uvParams == Vector4.zero) ? new Vector4(1, 1, 0, 0) : _uvParams; }
		set { _uvParams = value; }
	}
	
	public Vector3 Rand { get { return _rand; } set { _rand = value; } }
}
