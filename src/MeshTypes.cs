/*
 * The values are separate bits, so Mesh | SkinedMesh gives 3.
 */
using System;

[Flags]
public enum MeshTypes
{
	Mesh = 1,
	SkinedMesh = 2,
}
