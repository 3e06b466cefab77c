/*
 * Static helpers for the NPC collision code. CalcCollideInfo takes a contact between a box
 * collider and another collider and finds which face of the box, in the box's local space, was
 * touched. It also finds both rigidbodies and their relative velocity from the lastVelocity
 * snapshots. CalcCollideVelocityZ turns masses and lastVelocity.z into this body's new z speed by
 * one-dimensional momentum with bounciness.
 */
using UnityEngine;

public static class yyPhysics
{
	public const float defaultBounciness = 0.5f;

	public enum CollidePosition
	{
		Front,
		Back,
		Left,
		Right,
		Top,
		Bottom,
	}

	/// <summary>
	/// Sign of a ratio with a dead zone of ±0.1.
	/// </summary>
	public enum PositionHint
	{
		Negative = -1,
		Zero = 0,
		Positive = 1,
	}

	public struct CollideInfo
	{
		public CollidePosition collidePosition;
		public PositionHint xHint;
		public PositionHint yHint;
		public PositionHint zHint;
		/// <summary>
		/// Contact offset on each axis divided by the box half size, about ±1 at the faces.
		/// </summary>
		public Vector3 detailRatio;
		/// <summary>
		/// Other minus self; left at zero when either rigidbody is missing.
		/// </summary>
		public Vector3 relativeVelocity;
		public yyRigidbody selfRigidbody;
		public yyRigidbody otherRigidbody;
		public Vector3 collPointWorld;

		public override string ToString ()
		{
			return string.Format("collidePosition: {0}, hints: ({1}, {2}, {3}), detailRatio: {4}, collPointWorld: {5}", collidePosition, xHint, yHint, zHint, detailRatio, collPointWorld);
		}
	}


	/// <summary>
	/// Example: 0.05 gives Zero, 0.1 gives Positive and -0.3 gives Negative.
	/// </summary>
	static PositionHint CalcPositionHint(float val)
	{
		if (val >= 0.1f) {
			return PositionHint.Positive;
		}
		
		if (val <= -0.1f) {
			return PositionHint.Negative;
		}
		
		return PositionHint.Zero;
	}
	
	/// <summary>
	/// Looks on the collider first, then up its parents; the result may be null.
	/// </summary>
	static yyRigidbody GetRigidbody(Collider coll) {
		yyRigidbody rigids = coll.GetComponent<yyRigidbody>();
		if (rigids == null) {
			rigids = coll.GetComponentInParent<yyRigidbody>();
		}
		return rigids;
	}

	/// <summary>
	/// 计算自己碰撞的详细信息
	/// </summary>
	/// <param name="self">自己的碰撞器</param>
	/// <param name="other">机器碰撞器</param>
	/// <returns>详细碰撞信息</returns>
	public static CollideInfo CalcCollideInfo(BoxCollider self, Collider other)
	{
		if (self == null) {
			RaceDebug.LogError("Warning: CalcCollideInfo self is null");
		}

		if (other == null) {
			RaceDebug.LogError("Warning: CalcCollideInfo other is null");
		}

		// ClosestPointOnBounds works on world axis-aligned bounds. The midpoint of the two nearest
		// surface points approximates the contact point.
		Vector3 closestPointOnSelfSurface = self.ClosestPointOnBounds(other.bounds.center);
		Vector3 closestPointOnOtherSurface = other.ClosestPointOnBounds(self.bounds.center);

		Vector3 midPointWorld = 0.5f * (closestPointOnSelfSurface + closestPointOnOtherSurface);
		Vector3 midPointSelfLocal = self.transform.InverseTransformPoint(midPointWorld);
		Vector3 diffVector = midPointSelfLocal - self.center;
		Vector3 halfSize = self.size * 0.5f;

		// Example: halfSize (1, 0.75, 2) with diff (0.2, 0.1, -1.8) gives ratio (0.2, 0.13, -0.9).
		Vector3 ratio = new Vector3(diffVector.x / halfSize.x, diffVector.y / halfSize.y, diffVector.z / halfSize.z);
		Vector3 absRatio = new Vector3(Mathf.Abs(ratio.x), Mathf.Abs(ratio.y), Mathf.Abs(ratio.z));
		CollideInfo res = new CollideInfo();
		res.collPointWorld = midPointWorld;
		res.detailRatio = ratio;
		res.xHint = CalcPositionHint(ratio.x);
		res.yHint = CalcPositionHint(ratio.y);
		res.zHint = CalcPositionHint(ratio.z);
		
		// Biases classification toward Front or Back near corners. Example: absRatio (0.9, 0.1,
		// 0.8) makes z 1.0, which is at least 0.9, so the z axis wins. Ties are resolved in the
		// order z, y, x.
		absRatio.z += 0.2f;

		if (absRatio.z >= absRatio.y && absRatio.z >= absRatio.x) {
			res.collidePosition = ratio.z > 0 ? CollidePosition.Front : CollidePosition.Back;
		} else if (absRatio.y >= absRatio.x) {
			res.collidePosition = ratio.y > 0 ? CollidePosition.Top : CollidePosition.Bottom;
		} else {
			res.collidePosition = ratio.x > 0 ? CollidePosition.Right : CollidePosition.Left;
		}

		yyRigidbody selfRigidbody = GetRigidbody(self);
		yyRigidbody otherRigidbody = GetRigidbody(other);
		// When a rigidbody is missing, the error is logged and null is still returned in the
		// result, which the NPC code checks for the other body.
		if (selfRigidbody == null || otherRigidbody == null) {
			RaceDebug.LogError(string.Format("null self={0} other={1}", self.gameObject.name, other.gameObject.name));
		} else {
			res.relativeVelocity = otherRigidbody.lastVelocity - selfRigidbody.lastVelocity;
		}

		res.selfRigidbody = selfRigidbody;
		res.otherRigidbody = otherRigidbody;
		return res;
	}

	/// <summary>
	/// 碰撞方向计算
	/// </summary>
	/// <remarks>
	/// 动量守恒：m1 * v1 + m2 * v2 == m1 * nv1 + m2 * nv2
	/// 弹性系数：bounciness == (nv1 - nv2) / (v2 - v1)
	/// 计算结果：
	/// 	mid = (m1 * v1 + m2 * v2) / (m1 + m2)
	/// 	nv1 = mid + (mid - v1) * bounciness
	/// 	nv2 = mid + (mid - v2) * bounciness
	/// </remarks>
	/// <param name="m1">碰撞物体A的质量</param>
	/// <param name="v1">碰撞物体A的速度</param>
	/// <param name="m2">碰撞物体B的质量</param>
	/// <param name="v2">碰撞物体B的速度</param>
	/// <param name="bounciness">n1,n2碰撞后，相对靠近速度与碰撞前相对靠近速度的比值，取值在0～1之间，1表示完全弹性碰撞，0表示完全未弹性碰撞</param>
	static void CalcCollideVelocity(float m1, float v1, float m2, float v2, float bounciness, out float nv1, out float nv2)
	{
		// mid is the momentum-weighted common velocity. Example: m1 = m2 = 1, v1 = 10, v2 = 20,
		// bounciness 0.5 gives mid 15, nv1 = 15 + 5 * 0.5 = 17.5 and nv2 = 15 - 5 * 0.5 = 12.5.
		float mid = (m1 * v1 + m2 * v2) / (m1 + m2);
		nv1 = mid + (mid - v1) * bounciness;
		nv2 = mid + (mid - v2) * bounciness;
	}

	/// <summary>
	/// Returns only self's new z speed; the other body's result is discarded, so each car updates
	/// itself from its own trigger callback.
	/// </summary>
	public static float CalcCollideVelocityZ(yyRigidbody self, yyRigidbody other, float bounciness)
	{
		float m1 = self.mass;
		float v1 = self.lastVelocity.z;

		float m2 = other.mass;
		float v2 = other.lastVelocity.z;

		float nv1, nv2;
		CalcCollideVelocity(m1, v1, m2, v2, bounciness, out nv1, out nv2);
		return nv1;
	}
}
