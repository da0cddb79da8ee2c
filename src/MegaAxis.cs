/*
 * Shared enums that name modes, axes, channels, formats and states, plus two plain value structs.
 * No logic lives here, so each member's integer value is the only contract that code reading these
 * types depends on.
 */
using UnityEngine;

public enum MegaAlter { Offset, Scale, Both }
public enum MegaAffect { X, Y, Z, XY, XZ, YZ, XYZ, None }
public enum MegaAttractType { Attract, Repulse, Rotate }
public enum MegaFallOff { Gauss, Linear, Point }
public enum MegaHandleType { Position, Free }

public enum MegaDeformType { Old, RayCast, NearPoint }
public enum MegaRubberType { Custom, SoftRubber, HardRubber, Jelly, SoftLatex }

public enum MegaAxis	{ X, Y, Z }	// Y is Up, use to handle display mode
public enum FaceType {NoneFace,SingleFace,DoubleFace };
/// <summary>
/// Explicit powers of two let these values combine as bit flags: OnCreate is 1, CreateHide 2,
/// CreateShow 4 and CreatePermanent 8.
/// </summary>
public enum CreateState { OnCreate = 1, CreateHide = 1 << 1, CreateShow = 1 << 2, CreatePermanent = 1 << 3 };

public enum IMGFormat { Tga,Jpg };

public enum MegaIntegrator { Euler, Verlet, VerletTimeCorrected, MidPoint }
public enum MegaHoseSmooth { SMOOTHALL, SMOOTHNONE, SMOOTHSIDES, SMOOTHSEGS }
public enum MegaHoseType { Round, Rectangle, DSection }

// animation
public enum MegaRepeatMode	{ Loop, Clamp, PingPong, }
public enum MegaBlendAnimMode	{ Replace, Additive }
[System.Serializable]
public enum MegaCacheData   { Mesh, File, Image }
[System.Serializable]
public enum MegaCacheRepeatMode	     { Loop, Clamp, PingPong, }
public enum MegaMorphAnimType		{ Bezier, Hermite, }
public enum MegaLinkSrc	{ Position, LocalPosition, Rotation, LocalRotation, Scale, DotRotation, Angle, RotationXY, RotationXZ, RotationYZ }
public enum MegaInterpMethod { None, Linear, Bez }

/// <summary>
/// Each channel holds its own bit, so channels combine with bitwise OR. All is 32767, which is 2^15
/// - 1, so it sets every defined flag and also seven unused higher bits.
/// </summary>
public enum MegaModChannel { None = 0, Verts = 1, UV = 2, UV1 = 4, UV2 = 8, Normals = 16, Tris = 32, Col = 64, Selection = 128, 
	All = 32767 }
public enum MegaVolumeType { Box, Sphere }
public enum MegaChannel { Red, Green, Blue, Alpha }
public enum MegaWeightChannel { Red, Green, Blue, Alpha, None }
public enum MegaEffectAxis { X, Y, XY }
public enum MegaMeltMat { Ice, Glass, Jelly, Plastic, Custom };
public enum MegaPaintMode { Add, Subtract, Set, Multiply }
public enum MegaJobType { Modifier, FaceNormalCalc, VertexNormalCalc, FaceTangentCalc, VertexTangentCalc }
public enum MegaNormType { Normals, Vertices, Average }
public enum MegaNormalMethod { Unity, Mega }
public enum MeshShapeType { Fill, Tube, Box, Ribbon }
public enum ModelStateEnum { None, ShowPlay, HideStop }
/// <summary>
/// Numbering starts at 1, so default(ModelShowType), which is 0, matches no named member.
/// </summary>
public enum ModelShowType	  { SingleFace = 1,DoubleFace = 2, FixPosition = 3}
public enum MegaShapeEase { Linear, Sine }

public struct MegaCloseFace
{
	public int				face;
	public float			dist;
}

/// <summary>
/// As a struct, this context is copied on assignment, so a change made to a copy does not reach the
/// original.
/// </summary>
public struct MegaModContext
{
	public MegaBox3			bbox;
	public Vector3			Offset;
	public MegaModifiers	mod;
	public GameObject		go;
}
