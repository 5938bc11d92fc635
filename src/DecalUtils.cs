/*
 * Declares enums for decal settings: random mode, UV and UV2 sources, drag projection direction,
 * bone weight quality and flow type.
 */
using UnityEngine;

public enum RandomMode { None, Evenly, PerComponent } 
public enum UVGenerationMode
{
	Projective,
	Preserve,
	Normalized
}
public enum UV2GenerationMode
{
	FromUV,
	FromUV2 
}
public enum DecalDragProjectionType
{
	AlongEditorCameraRay,
	AlongSurfaceNormal
}
public enum DecalBoneWeightQuality
{
	Bone_1,
	Bone_2,
	Bone_4
}
public enum FlowType
{
	Drop,
	Spread
}
