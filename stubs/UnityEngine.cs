// Part of the plain Unity engine stand-in (not Unity; no physics, no renderer): the object model with Unity's
// null rules, the components and assets the game uses, and the messages sent by reflection. Host.cs drives it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideAndDontSave = 61 }
	public enum KeyCode { None, A, D, Escape }
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The attribute is ignored: AddComponent adds no required component here, whereas Unity
		/// adds it.
		/// </summary>
		public RequireComponent(Type requiredComponent) { }
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public class ExecuteInEditMode : Attribute { }

	public class Object
	{
		public HideFlags hideFlags;
		internal bool destroyed;

		public virtual string name { get; set; }

		// A destroyed object equals null and is false, as in Unity.
		static bool Dead(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || Dead(a) && Dead(b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);
		public override bool Equals(object other) => ReferenceEquals(this, other);
		public override int GetHashCode() => base.GetHashCode();

		internal virtual void Kill() { destroyed = true; }

		/// <summary>
		/// Destroy acts at once here and sends OnDisable but no OnDestroy; Unity waits until the
		/// end of the frame and also sends OnDestroy.
		/// </summary>
		public static void Destroy(Object obj) { DestroyImmediate(obj); }

		public static void DestroyImmediate(Object obj)
		{
			if (!obj)
				return;
			obj.Kill();
			Host.Sync();
			Host.objects.RemoveAll(o => o.destroyed);
			Host.behaviours.RemoveAll(b => b.destroyed);
		}

		// Scenes are not unloaded here (Application.LoadLevel keeps every object), so there is nothing to keep.
		public static void DontDestroyOnLoad(Object target) { }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Host.objects.Add(this);
		}

		public Transform transform { get; }
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public AudioSource audio => GetComponent<AudioSource>();

		public void SetActive(bool value)
		{
			active = value;
			Host.Sync();
		}

		public T AddComponent<T>() where T : Component
		{
			var component = (T)Activator.CreateInstance(typeof(T));
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour behaviour)
				Host.behaviours.Add(behaviour);
			Host.Sync();
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public Component[] GetComponentsInChildren(Type type) => Tree().SelectMany(g => g.components.Where(type.IsInstanceOfType)).ToArray();
		public T[] GetComponentsInChildren<T>() => Tree().SelectMany(g => g.components.OfType<T>()).ToArray();

		// This object first, then its active descendants depth first, in the order they were parented.
		IEnumerable<GameObject> Tree() => activeInHierarchy ? transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this) : Enumerable.Empty<GameObject>();

		/// <summary>
		/// Matches the exact name only; Unity's Find also takes a slash-separated path.
		/// </summary>
		public static GameObject Find(string name) => Host.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);

		/// <summary>
		/// A method that no behaviour has is passed over silently, where Unity's SendMessage logs
		/// an error by default.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
				behaviour.Send(methodName, value);
		}

		internal override void Kill()
		{
			destroyed = true;
			components.ForEach(c => c.destroyed = true);
			transform.children.ToList().ForEach(c => c.gameObject.Kill());
			transform.parent = null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Camera camera => GetComponent<Camera>();
		public T GetComponent<T>() => gameObject.GetComponent<T>();

		internal override void Kill()
		{
			destroyed = true;
			gameObject.components.Remove(this);
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		// Parenting keeps the local position and rotation.
		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.rotation * localPosition + parent.position;
			set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
		}

		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		public Vector3 up => rotation * Vector3.up;
		public Vector3 InverseTransformPoint(Vector3 point) => Quaternion.Inverse(rotation) * (point - position);
		public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				isEnabled = value;
				Host.Sync();
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, live, started;

		public static void print(object message) { Debug.Log(message); }

		public void Invoke(string methodName, float time) { Host.invokes.Add((this, methodName, Time.time + time)); }

		// Sends a message: a method of that name on the class or its bases, private or not, given as many
		// of the arguments as it takes.
		internal void Send(string message, params object[] args)
		{
			var method = Host.Message(GetType(), message);
			method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args.Take(method.GetParameters().Length).ToArray(), null);
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public float drag, angularDrag;
		public RigidbodyInterpolation interpolation;

		/// <summary>
		/// The torque is added straight to angularVelocity, with none of the inertia, mass or time
		/// step that Unity's physics applies.
		/// </summary>
		public void AddRelativeTorque(Vector3 torque) { angularVelocity = angularVelocity + transform.rotation * torque; }

		public void Sleep()
		{
			velocity = Vector3.zero;
			angularVelocity = Vector3.zero;
		}
	}

	public class Collider : Component { }

	// rpm and isGrounded are what the host sets.
	public class WheelCollider : Collider
	{
		public float motorTorque, brakeTorque, steerAngle, rpm;
		public bool isGrounded;
	}

	// What the host sends with OnCollisionEnter: a contact with the other object's collider.
	public class Collision
	{
		public Collision(GameObject other)
		{
			gameObject = other;
			contacts = new[] { new ContactPoint { otherCollider = other.GetComponent<Collider>() ?? other.AddComponent<Collider>() } };
		}

		public GameObject gameObject { get; }
		public ContactPoint[] contacts { get; }
	}

	public struct ContactPoint
	{
		public Collider otherCollider;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1;
		public bool isPlaying;

		// A disabled source does not play.
		public void Play() { isPlaying |= enabled && gameObject.activeInHierarchy; }
		public void Stop() { isPlaying = false; }
	}

	public class Animation : Behaviour
	{
		string playing;

		public void Play(string animation) { playing = animation; }
		public bool IsPlaying(string name) => playing == name;
	}

	public class Camera : Behaviour
	{
		public Matrix4x4 projectionMatrix = Matrix4x4.identity;
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
	}

	public class GUIText : Behaviour
	{
		public string text;
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class RenderTexture : Texture { }

	public class Shader : Object
	{
		public bool isSupported = true;
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		public Material(Shader shader) { this.shader = shader; }

		public Shader shader { get; }
		public void SetTexture(string name, Texture value) { properties[name] = value; }
		public void SetFloat(string name, float value) { properties[name] = value; }
		public Texture GetTexture(string name) => properties.GetValueOrDefault(name) as Texture;
		public float GetFloat(string name) => properties.GetValueOrDefault(name) as float? ?? 0;
	}

	public class WaitForSeconds
	{
		/// <summary>
		/// The seconds are dropped; in Unity a coroutine yielding this waits that long.
		/// </summary>
		public WaitForSeconds(float seconds) { }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}
}
