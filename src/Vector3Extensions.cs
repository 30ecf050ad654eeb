using UnityEngine;

/// <summary>
/// Vector helpers. Angles are in radians; rotations follow Unity's left-handed convention, the
/// same as Quaternion.AngleAxis(angle, axis) * v.
/// </summary>
public static class Vector3Extensions
{
	/// <summary>
	/// Point at radius from the origin. Azimuth turns about Y from +X towards +Z (270 degrees is
	/// behind, on -Z); elevation lifts it towards +Y.
	/// </summary>
	public static void SphericalToCartesian(out Vector3 outCart, float radius, float azimuth, float elevation)
	{
		float a = radius * Mathf.Cos(elevation);
		outCart.x = a * Mathf.Cos(azimuth);
		outCart.y = radius * Mathf.Sin(elevation);
		outCart.z = a * Mathf.Sin(azimuth);
	}

	/// <summary>
	/// Dot product of the X and Z components only.
	/// </summary>
	public static float DotXZ(this Vector3 a, Vector3 b)
	{
		return a.x * b.x + a.z * b.z;
	}

	/// <summary>
	/// Dot product of the Y and Z components only.
	/// </summary>
	public static float DotYZ(this Vector3 a, Vector3 b)
	{
		return a.y * b.y + a.z * b.z;
	}

	/// <summary>
	/// Rotates v in place about the X axis: +Z turns to -Y at 90 degrees.
	/// </summary>
	public static void RotateX(this ref Vector3 v, float angle)
	{
		float c = Mathf.Cos(angle);
		float s = Mathf.Sin(angle);
		float y = v.y * c - v.z * s;
		float z = v.y * s + v.z * c;
		v.y = y;
		v.z = z;
	}

	/// <summary>
	/// Rotates v in place about the Y axis: +Z turns to +X at 90 degrees.
	/// </summary>
	public static void RotateY(this ref Vector3 v, float angle)
	{
		float c = Mathf.Cos(angle);
		float s = Mathf.Sin(angle);
		float x = v.x * c + v.z * s;
		float z = -v.x * s + v.z * c;
		v.x = x;
		v.z = z;
	}
}
