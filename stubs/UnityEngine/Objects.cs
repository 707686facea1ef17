// Stand-in for the Unity 4 engine (not Unity): objects, components, messages and physics, done plainly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	[Flags] public enum RigidbodyConstraints { None = 0, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationY = 32 }

	public class Object
	{
		// clones the object with its components
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var o = (GameObject)original;
			var g = new GameObject(o.name + "(Clone)") { tag = o.tag };
			// Only the components after the Transform are copied, as shallow member-wise clones.
			// Child objects are not copied, unlike Unity, which copies the whole hierarchy.
			g.components.AddRange(o.components.Skip(1).Select(c => c.clone(g)));
			g.transform.position = position;
			g.transform.rotation = rotation;
			return g;
		}
		// gone at the frame's end, or t seconds later
		public static void Destroy(Object obj, float t = 0f) => ((GameObject)obj).doomed = Time.time + t;
	}

	public sealed class GameObject : Object
	{
		public string name, tag = "Untagged";
		internal List<Component> components = new();
		internal float doomed = float.MaxValue;
		public bool activeSelf { get; private set; } = true;
		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Host.scene.Add(this);
		}
		public Transform transform => (Transform)components[0];
		public AudioSource audio => GetComponent<AudioSource>();
		public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();
		internal bool active => activeSelf && doomed >= Time.time && (transform.parent == null || transform.parent.gameObject.active);
		public void SetActive(bool value) => activeSelf = value;
		public T AddComponent<T>() where T : Component, new() { var c = new T { gameObject = this }; components.Add(c); return c; }
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public static GameObject Find(string name) => Host.scene.Find(g => g.active && g.name == name);
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Host.send(new[] { this }, methodName, value, options);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public AudioSource audio => GetComponent<AudioSource>();
		public string tag => gameObject.tag;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		internal Component clone(GameObject g) { var c = (Component)MemberwiseClone(); c.gameObject = g; return c; }
		IEnumerable<GameObject> upwards() { for (var t = transform; t != null; t = t.parent) yield return t.gameObject; }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) => Host.send(upwards(), methodName, value, options);
	}

	public class MonoBehaviour : Component
	{
		// runs to its first yield at once
		public void StartCoroutine(IEnumerator routine) => Host.resume(this, routine);
		public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Host.method(GetType(), methodName).Invoke(this, null));
	}

	public class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }

	public class Transform : Component
	{
		public Transform parent;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : parent.rotation.inverse * (value - parent.position);
		}
		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : parent.rotation.inverse * value;
		}
		public Vector3 eulerAngles => rotation.eulerAngles;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 forward => rotation * new Vector3(0, 0, 1);
	}

	public class AudioSource : Component
	{
		public float volume = 1, pitch = 1;
		public bool isPlaying;
		/// <summary>
		/// Once set, isPlaying stays true, unlike Unity, where it turns false when the clip ends.
		/// </summary>
		public void Play() { isPlaying = true; Debug.Log("Play " + gameObject.name); }
		public void PlayOneShot(AudioClip clip, float volumeScale) => Debug.Log("PlayOneShot " + gameObject.name);
	}

	public class ParticleEmitter : Component { public bool emit; }
	public class TextMesh : Component { public string text; }
	public class MeshRenderer : Component { public Material sharedMaterial; }
	public class Camera : Component { }
	public class Collider : Component { }
	public class Material { }
	public class AudioClip { }
	public class Texture { }
	public class Texture2D : Texture { }
	public class GUISkin { }
	public class HideInInspector : Attribute { }

	public class Rigidbody : Component
	{
		public float mass = 1, drag;
		public Vector3 velocity, force, torque;
		public RigidbodyConstraints constraints;
		List<BoxCollider> contacts = new();
		public void AddRelativeForce(Vector3 force) => this.force += transform.rotation * force;
		// kept for the step: the body doesn't turn
		public void AddRelativeTorque(Vector3 torque) => this.torque += torque;

		internal void step()
		{
			velocity += (force / mass + Physics.gravity) * Time.deltaTime;
			velocity *= Math.Max(0, 1 - Time.deltaTime * drag);
			force = Vector3.zero;
			bool frozen(RigidbodyConstraints c) => (constraints & c) != 0;
			velocity = new Vector3(velocity.x, frozen(RigidbodyConstraints.FreezePositionY) ? 0 : velocity.y, frozen(RigidbodyConstraints.FreezePositionZ) ? 0 : velocity.z);
			var box = GetComponent<BoxCollider>();
			Vector3 p = transform.position, d = velocity * Time.deltaTime;
			var hit = box?.hit(p + d);
			// runs into a box: stops where it touches it
			float lo = hit == null ? 1 : 0, hi = 1;
			for (int n = 0; hit != null && n < 12; n++)
			{
				var m = (lo + hi) / 2;
				if (box.hit(p + d * m) != null) hi = m; else lo = m;
			}
			transform.position = p + d * lo;
			if (hit != null && !contacts.Contains(hit))
			{
				contacts.Add(hit);
				collide(box, hit, "OnCollisionEnter");
			}
			// Any hit stops the body dead, with no bounce or sliding, unlike Unity's physics.
			velocity = hit == null ? velocity : Vector3.zero;
			foreach (var c in contacts.ToList())
				if (!c.gameObject.active || !box.overlaps(c, transform.position, 0.01f))
				{
					contacts.Remove(c);
					collide(box, c, "OnCollisionExit");
				}
		}

		void collide(BoxCollider a, BoxCollider b, string message)
		{
			// The contact normal is the reverse of the velocity, not the touched surface's normal
			// as in Unity.
			var contact = new[] { new ContactPoint { point = a.transform.position, normal = -velocity.normalized } };
			foreach (var (me, other) in new[] { (a, b), (b, a) })
				me.gameObject.SendMessage(message, new Collision { collider = other, gameObject = other.gameObject, relativeVelocity = velocity, contacts = contact }, SendMessageOptions.DontRequireReceiver);
		}
	}

	// axis-aligned, around the transform's position
	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
		internal bool overlaps(BoxCollider o, Vector3 at, float skin) => Enumerable.Range(0, 3).All(i => Math.Abs(at[i] - o.transform.position[i]) < (size[i] + o.size[i]) / 2 + skin);
		internal BoxCollider hit(Vector3 at) => Physics.boxes().FirstOrDefault(o => o != this && overlaps(o, at, 0));
	}

	public class Collision { public Collider collider; public GameObject gameObject; public Vector3 relativeVelocity; public ContactPoint[] contacts; }
	public struct ContactPoint { public Vector3 point, normal; }
	public struct RaycastHit { public float distance; public Vector3 point, normal; public Collider collider; }

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal static List<BoxCollider> boxes() => Host.scene.Where(g => g.active).SelectMany(g => g.components.OfType<BoxCollider>()).ToList();

		// the nearest box ahead of the origin; a box that holds the origin isn't hit
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit { distance = float.MaxValue };
			var d = direction.normalized;
			foreach (var b in boxes())
			{
				float near = 0, far = float.MaxValue;
				int axis = -1;
				for (int i = 0; i < 3; i++)
				{
					float c = b.transform.position[i] - origin[i], t1 = (c - b.size[i] / 2) / d[i], t2 = (c + b.size[i] / 2) / d[i];
					if (t1 > t2) (t1, t2) = (t2, t1);
					if (t1 > near) { near = t1; axis = i; }
					far = Math.Min(far, t2);
				}
				if (axis >= 0 && near <= far && near < hitInfo.distance)
				{
					var s = -Math.Sign(d[axis]);
					hitInfo = new RaycastHit { distance = near, point = origin + d * near, normal = new Vector3(axis == 0 ? s : 0, axis == 1 ? s : 0, axis == 2 ? s : 0), collider = b };
				}
			}
			return hitInfo.collider != null;
		}
	}
}
