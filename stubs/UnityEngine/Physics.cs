// Stand-in of the Unity engine's physics: Rigidbody moves by velocity and is damped by drag each fixed step,
// gravity applies when used. Box and sphere colliders touch as world boxes (rotation ignored) and get the
// trigger and collision messages; bodies that collide trade velocity along one axis. Raycast and CapsuleCast
// hit the same boxes but skip triggers, so the enemy AI's downward casts find nothing in the GoalCheck triggers
// beyond the desks. CheckSphere finds nothing.
using System;
using System.Collections.Generic;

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
		/// <summary>
		/// Moves the transform at once in this stub; Unity applies the move during the next physics
		/// step.
		/// </summary>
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
			// Only bodies without gravity fall asleep here; Unity also lets bodies resting under
			// gravity sleep.
			if (!useGravity && 0.5f * (v.sqrMagnitude + w.sqrMagnitude) < sleepThreshold) Sleep();
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		// 世界の軸にそろえた箱 (中心と半分の大きさ)。形の無いものは false
		internal virtual bool WorldBox(out Vector3 center, out Vector3 half) { center = half = Vector3.zero; return false; }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override bool WorldBox(out Vector3 c, out Vector3 half)
		{
			Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
			c = transform.TransformPoint(center);
			half = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
			return true;
		}
	}
	public class SphereCollider : Collider
	{
		public Vector3 center; public float radius = 0.5f;
		internal override bool WorldBox(out Vector3 c, out Vector3 half)
		{
			Vector3 s = transform.lossyScale;
			float r = Mathf.Abs(radius) * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			c = transform.TransformPoint(center);
			half = new Vector3(r, r, r);
			return true;
		}
	}
	/// <summary>
	/// Has no shape in this stub, since WorldBox gives false, so it never touches anything or gets
	/// hit by a cast; Unity uses its mesh.
	/// </summary>
	public class MeshCollider : Collider { public bool convex; }

	/// <summary>
	/// connectedBody is only stored; no joint holds the two bodies together as in Unity.
	/// </summary>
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
		// 相手に Rigidbody があればその物、無ければコライダーの物
		public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider != null ? collider.gameObject : null; } }
		public Transform transform { get { return gameObject != null ? gameObject.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		/// <summary>
		/// Never set by the contact code, so it stays zero; Unity fills in the impulse that
		/// resolved the contact.
		/// </summary>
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

		// 前の固定ステップで重なっていた組 (鍵は二つの instance id)
		class Contact { public Collider a, b; public bool trigger; }
		static Dictionary<long, Contact> sContacts = new Dictionary<long, Contact>();

		internal static void Step(float dt)
		{
			List<Collider> colliders = new List<Collider>();
			foreach (GameObject go in Engine.SceneObjects())
				if (go.activeInHierarchy)
				{
					foreach (Rigidbody rb in go.GetComponents<Rigidbody>()) rb.Step(dt);
					foreach (Collider c in go.GetComponents<Collider>()) if (c.enabled) colliders.Add(c);
				}
			Contacts(colliders);
		}
		internal static void Reset() { sContacts.Clear(); }

		// 重なった組に Enter/Stay、離れた組に Exit を送る
		static void Contacts(List<Collider> colliders)
		{
			List<Vector3> centers = new List<Vector3>(), halves = new List<Vector3>();
			List<Collider> shaped = new List<Collider>();
			foreach (Collider c in colliders)
			{
				Vector3 center, half;
				if (c.WorldBox(out center, out half)) { shaped.Add(c); centers.Add(center); halves.Add(half); }
			}
			Dictionary<long, Contact> now = new Dictionary<long, Contact>();
			for (int i = 0; i < shaped.Count; i++)
				for (int j = i + 1; j < shaped.Count; j++)
				{
					Collider a = shaped[i], b = shaped[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					// Pairs whose only bodies are kinematic, such as a kinematic body against a
					// collider with none, still get collision messages here; Unity gives such
					// pairs trigger messages only.
					if (ra == null && rb == null || ra == rb) continue;
					Vector3 overlap = Vector3.zero;
					bool touching = true;
					for (int k = 0; k < 3 && touching; k++)
					{
						overlap[k] = Mathf.Min(centers[i][k] + halves[i][k], centers[j][k] + halves[j][k]) - Mathf.Max(centers[i][k] - halves[i][k], centers[j][k] - halves[j][k]);
						touching = overlap[k] > 0;
					}
					if (!touching) continue;
					long key = (long)a.GetHashCode() << 32 | (uint)b.GetHashCode();
					bool trigger = a.isTrigger || b.isTrigger;
					now[key] = new Contact { a = a, b = b, trigger = trigger };
					bool enter = !sContacts.ContainsKey(key);
					if (trigger) { SendTrigger(a, b, enter ? "OnTriggerEnter" : "OnTriggerStay"); continue; }
					// 重なりの一番浅い軸。重なりの中央が接点
					int axis = overlap.x <= overlap.y && overlap.x <= overlap.z ? 0 : overlap.y <= overlap.z ? 1 : 2;
					// Overlapping solids are never pushed apart here: on the first overlapping
					// step, two dynamic bodies that approach each other trade velocity along the
					// shallowest axis, and a kinematic body does not push a dynamic one, whereas
					// Unity separates them and lets kinematic bodies push.
					if (enter && ra != null && rb != null) Trade(ra, rb, axis, Mathf.Sign(centers[j][axis] - centers[i][axis]));
					Vector3 point = Vector3.zero;
					for (int k = 0; k < 3; k++) point[k] = Mathf.Max(centers[i][k] - halves[i][k], centers[j][k] - halves[j][k]) + overlap[k] * 0.5f;
					Vector3 normal = Vector3.zero;
					normal[axis] = Mathf.Sign(centers[j][axis] - centers[i][axis]);
					SendCollision(a, b, enter ? "OnCollisionEnter" : "OnCollisionStay", point, -normal);
				}
			foreach (var old in sContacts)
			{
				Contact c = old.Value;
				// 消えた・無効になった物には Exit は送られない (Unity と同じ)
				if (now.ContainsKey(old.Key) || !colliders.Contains(c.a) || !colliders.Contains(c.b)) continue;
				if (c.trigger) SendTrigger(c.a, c.b, "OnTriggerExit");
				else SendCollision(c.a, c.b, "OnCollisionExit", Vector3.zero, Vector3.zero);
			}
			sContacts = now;
		}

		// 二つの物体が軸 axis に沿って、質量に応じて速度を交換する (近づいている時だけ)
		static void Trade(Rigidbody a, Rigidbody b, int axis, float aToB)
		{
			if (a.isKinematic || b.isKinematic) return;
			Vector3 va = a.velocity, vb = b.velocity;
			if ((va[axis] - vb[axis]) * aToB <= 0) return;
			float sum = a.mass + b.mass, ua = va[axis], ub = vb[axis];
			// The exchange is fully elastic: masses 1 and 1 moving at 2 and 0 along the axis leave
			// at 0 and 2, whereas Unity's default physics material has no bounce.
			va[axis] = ((a.mass - b.mass) * ua + 2 * b.mass * ub) / sum;
			vb[axis] = ((b.mass - a.mass) * ub + 2 * a.mass * ua) / sum;
			a.velocity = va;
			b.velocity = vb;
		}

		// メッセージはコライダーの物と、違えばその Rigidbody の物へ
		static void SendBoth(Collider to, string message, object arg)
		{
			Rigidbody body = to.attachedRigidbody;
			Engine.Send(to.gameObject, message, arg);
			if (body != null && body.gameObject != to.gameObject) Engine.Send(body.gameObject, message, arg);
		}
		static void SendTrigger(Collider a, Collider b, string message)
		{
			SendBoth(a, message, b);
			if (!b.mDestroyed) SendBoth(b, message, a);
		}
		static void SendCollision(Collider a, Collider b, string message, Vector3 point, Vector3 normal)
		{
			SendBoth(a, message, new Collision { collider = b, contacts = new[] { new ContactPoint { point = point, normal = normal } } });
			if (!b.mDestroyed) SendBoth(b, message, new Collision { collider = a, contacts = new[] { new ContactPoint { point = point, normal = -normal } } });
		}

		// 光線と筒 (CapsuleCast) は接触と同じ箱に当たる: 一番近い、有効でトリガーでない、layerMask の層の物の箱。
		// 始点を含む箱には当たらない。トリガーは飛ばす (机の外の GoalCheck の中では下向きの光線は何も見つけない)
		public const int DefaultRaycastLayers = -5;
		public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit hit; return Raycast(origin, direction, out hit); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { RaycastHit hit; return Raycast(origin, direction, out hit, maxDistance); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { RaycastHit hit; return Raycast(origin, direction, out hit, maxDistance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(origin, direction, out hit, float.PositiveInfinity); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) { return Raycast(origin, direction, out hit, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) { return Cast(origin, direction, Vector3.zero, out hit, maxDistance, layerMask); }
		public static bool Raycast(Ray ray) { return Raycast(ray.origin, ray.direction); }
		public static bool Raycast(Ray ray, float maxDistance) { return Raycast(ray.origin, ray.direction, maxDistance); }
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Raycast(ray.origin, ray.direction, out hit, maxDistance); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) { return Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask); }
		public static bool CapsuleCast(Vector3 p1, Vector3 p2, float radius, Vector3 direction, out RaycastHit hit) { return CapsuleCast(p1, p2, radius, direction, out hit, float.PositiveInfinity); }
		public static bool CapsuleCast(Vector3 p1, Vector3 p2, float radius, Vector3 direction, out RaycastHit hit, float maxDistance) { return CapsuleCast(p1, p2, radius, direction, out hit, maxDistance, DefaultRaycastLayers); }
		// 筒は、各箱を筒の半分の長さと半径だけ大きくして、筒の中心から光線で調べる
		public static bool CapsuleCast(Vector3 p1, Vector3 p2, float radius, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
		{
			Vector3 grow = (p2 - p1) * 0.5f;
			grow = new Vector3(Mathf.Abs(grow.x) + radius, Mathf.Abs(grow.y) + radius, Mathf.Abs(grow.z) + radius);
			return Cast((p1 + p2) * 0.5f, direction, grow, out hit, maxDistance, layerMask);
		}

		// origin から direction へ maxDistance までで、grow だけ大きくした箱に最初に入る所。当たった点は元の箱の上
		static bool Cast(Vector3 origin, Vector3 direction, Vector3 grow, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit();
			Vector3 dir = direction.normalized;
			bool found = false;
			if (dir == Vector3.zero) return false;
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy || (layerMask & 1 << go.layer) == 0) continue;
				foreach (Collider c in go.GetComponents<Collider>())
				{
					Vector3 center, half;
					// Unity's casts hit triggers by default, as Physics.queriesHitTriggers starts
					// true; this stub always skips them.
					if (!c.enabled || c.isTrigger || !c.WorldBox(out center, out half)) continue;
					// 軸ごとの板の間に入る距離の一番遠いものが箱に入る所、出る距離の一番近いものが出る所
					float enter = float.NegativeInfinity, exit = maxDistance;
					int axis = 0;
					for (int k = 0; k < 3; k++)
					{
						float low = center[k] - half[k] - grow[k], high = center[k] + half[k] + grow[k];
						if (dir[k] == 0f)
						{
							if (origin[k] < low || origin[k] > high) exit = -1f;
							continue;
						}
						float a = (low - origin[k]) / dir[k], b = (high - origin[k]) / dir[k];
						if (Mathf.Min(a, b) > enter) { enter = Mathf.Min(a, b); axis = k; }
						exit = Mathf.Min(exit, Mathf.Max(a, b));
					}
					if (enter < 0f || enter > exit || found && enter >= hit.distance) continue;	// 始点が中、外れ、もっと近いのがある
					Vector3 point = origin + dir * enter, normal = Vector3.zero;
					for (int k = 0; k < 3; k++) point[k] = Mathf.Clamp(point[k], center[k] - half[k], center[k] + half[k]);
					normal[axis] = -Mathf.Sign(dir[axis]);
					hit = new RaycastHit { point = point, normal = normal, distance = enter, collider = c };
					found = true;
				}
			}
			return found;
		}
		/// <summary>
		/// Always false in this stub; Unity reports whether any collider overlaps the sphere.
		/// </summary>
		public static bool CheckSphere(Vector3 position, float radius) { return false; }
		public static bool CheckSphere(Vector3 position, float radius, int layerMask) { return false; }
	}
}
