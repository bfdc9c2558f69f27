// Stand-in for the Unity engine, written from what src/ calls: objects, components and prefabs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		internal virtual bool alive {
			get { return !destroyed; }
		}

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b) {
			bool liveA = !ReferenceEquals(a, null) && a.alive;
			bool liveB = !ReferenceEquals(b, null) && b.alive;
			return liveA == liveB && (!liveA || ReferenceEquals(a, b));
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object other) {
			return base.Equals(other);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public static Object Instantiate(Object original) {
			// Only a prefab from Resources.Load can be copied here, by running its build function;
			// Unity clones any object, while a live GameObject here fails the cast.
			return ((Prefab)original).build();
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject go = (GameObject)Instantiate(original);
			go.transform.position = position;
			return go;
		}

		public static void Destroy(Object obj) {
			// The object counts as gone at once, so == null holds straight away; Unity destroys it
			// only after the current frame's updates.
			obj.destroyed = true;
		}

		public static void Destroy(Object obj, float t) {
			Engine.Later(t, obj, () => Destroy(obj));
		}

		public static void DontDestroyOnLoad(Object target) {
			((GameObject)target).kept = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			List<GameObject> live = Engine.objects.FindAll(go => go.alive);
			return live.OfType<T>().Concat(live.SelectMany(go => go.components).OfType<T>()).ToArray();
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		public Transform transform;
		internal bool kept;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			Engine.objects.Add(this);
		}

		// Children go with their parent.
		internal override bool alive {
			get { return !destroyed && (transform.parent is null || transform.parent.gameObject.alive); }
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			Engine.Message(component, "Awake");
			return component;
		}

		public T GetComponent<T>() where T : Component {
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type) {
			return components.Find(type.IsInstanceOfType);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public string tag {
			get { return gameObject.tag; }
		}

		internal override bool alive {
			get { return gameObject.alive; }
		}

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public void Invoke(string methodName, float time) {
			Engine.Later(time, this, () => Engine.Message(this, methodName));
		}
	}

	/// <summary>
	/// Positions only: a child keeps its offset from its parent.
	/// </summary>
	public class Transform : Component {
		private Transform parentTransform;
		private Vector3 localPosition;
		public Vector3 eulerAngles;

		public Vector3 position {
			get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
		}

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				parentTransform = value;
				position = world;
			}
		}
	}

	class Prefab : Object {
		public Func<GameObject> build;
	}

	/// <summary>
	/// Prefabs are registered by the level code as functions that build a fresh copy in the running level.
	/// </summary>
	public static class Resources {
		private static Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();

		public static void Register(string path, Func<GameObject> build) {
			prefabs[path] = build;
		}

		public static Object Load(string path) {
			// An unregistered path throws KeyNotFoundException here, where Unity's Resources.Load
			// returns null.
			return new Prefab { name = path, build = prefabs[path] };
		}
	}
}
