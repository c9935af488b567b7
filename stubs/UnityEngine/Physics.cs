// Stand-in of the Unity engine's physics: Rigidbody moves by velocity and is damped by drag each fixed step,
// gravity applies when used; there is no collision detection, so raycasts hit nothing.
using System;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		Vector3 mVelocity, mAngularVelocity;
		// 速度を入れると眠っている物体は起きる
		public Vector3 velocity { get { return mVelocity; } set { mVelocity = value; mSleeping = false; } }
		public Vector3 angularVelocity { get { return mAngularVelocity; } set { mAngularVelocity = value; mSleeping = false; } }
		public float mass = 1f, drag, angularDrag = 0.05f, maxAngularVelocity = 7f, sleepThreshold = 0.005f;
		public bool useGravity = true, isKinematic;
		public RigidbodyConstraints constraints;
		public Vector3 centerOfMass;
		bool mSleeping;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }
		public void AddForce(Vector3 force, ForceMode mode) { velocity += Change(force, mode); mSleeping = false; }
		public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }
		public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z)); }
		public void AddTorque(float x, float y, float z, ForceMode mode) { AddTorque(new Vector3(x, y, z), mode); }
		public void AddTorque(Vector3 torque, ForceMode mode) { angularVelocity += Change(torque, mode); mSleeping = false; }
		Vector3 Change(Vector3 v, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: return v * Time.fixedDeltaTime / mass;
				case ForceMode.Acceleration: return v * Time.fixedDeltaTime;
				case ForceMode.Impulse: return v / mass;
				default: return v;
			}
		}
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void Sleep() { mVelocity = Vector3.zero; mAngularVelocity = Vector3.zero; mSleeping = true; }
		public void WakeUp() { mSleeping = false; }
		public bool IsSleeping() { return mSleeping; }

		internal void Step(float dt)
		{
			if (isKinematic || mSleeping || dt <= 0) return;
			Vector3 v = mVelocity, w = mAngularVelocity;
			if (useGravity) v += Physics.gravity * dt;
			v *= Mathf.Clamp01(1f - drag * dt);
			w *= Mathf.Clamp01(1f - angularDrag * dt);
			if (w.magnitude > maxAngularVelocity) w = w.normalized * maxAngularVelocity;
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
			if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0;
			if ((constraints & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0;
			if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0;
			mVelocity = v; mAngularVelocity = w;
			transform.position += v * dt;
			if (w.sqrMagnitude > 0) transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * transform.rotation;
			if (!useGravity && 0.5f * (v.sqrMagnitude + w.sqrMagnitude) < sleepThreshold) Sleep();
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
	}
	public class BoxCollider : Collider { public Vector3 center, size = Vector3.one; }
	public class SphereCollider : Collider { public Vector3 center; public float radius = 0.5f; }
	public class MeshCollider : Collider { public bool convex; }

	public class CharacterJoint : Component { public Rigidbody connectedBody; }

	public struct ContactPoint
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
	}

	public class Collision
	{
		public Collider collider { get; set; }
		public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public Vector3 impulse { get; set; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		internal static void Step(float dt)
		{
			foreach (GameObject go in Engine.SceneObjects())
				if (go.activeInHierarchy)
					foreach (Rigidbody rb in go.GetComponents<Rigidbody>()) rb.Step(dt);
		}

		// 当たり判定は無い: 光線は何にも当たらない
		public static bool Raycast(Vector3 origin, Vector3 direction) { return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { hit = new RaycastHit(); return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) { hit = new RaycastHit(); return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) { hit = new RaycastHit(); return false; }
		public static bool Raycast(Ray ray) { return false; }
		public static bool Raycast(Ray ray, float maxDistance) { return false; }
		public static bool Raycast(Ray ray, out RaycastHit hit) { hit = new RaycastHit(); return false; }
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { hit = new RaycastHit(); return false; }
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) { hit = new RaycastHit(); return false; }
		public static bool CapsuleCast(Vector3 p1, Vector3 p2, float radius, Vector3 direction, out RaycastHit hit) { hit = new RaycastHit(); return false; }
		public static bool CapsuleCast(Vector3 p1, Vector3 p2, float radius, Vector3 direction, out RaycastHit hit, float maxDistance) { hit = new RaycastHit(); return false; }
		public static bool CapsuleCast(Vector3 p1, Vector3 p2, float radius, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) { hit = new RaycastHit(); return false; }
		public static bool CheckSphere(Vector3 position, float radius) { return false; }
		public static bool CheckSphere(Vector3 position, float radius, int layerMask) { return false; }
	}
}
