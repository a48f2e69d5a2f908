// Stand-in for the Unity engine, which does not run on these machines: only the members that the
// plug-in, its example and its tests call, doing what Unity does with them.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public enum RuntimePlatform {
		LinuxPlayer,
		IPhonePlayer,
		Android
	}

	public static class Application {
		/// <summary>
		/// Set by the host, as Unity sets it for the platform it runs on.
		/// </summary>
		public static RuntimePlatform platform { get; set; }

		/// <summary>
		/// Destroys every object whose root DontDestroyOnLoad did not mark, then sends
		/// OnLevelWasLoaded(level) to what is left.
		/// </summary>
		public static void LoadLevel(int level) {
			foreach (GameObject go in GameObject.All.ToArray()) {
				if (!go.Root().keptOnLoad) {
					Object.Destroy(go);
				}
			}
			foreach (GameObject go in GameObject.All.ToArray()) {
				go.SendMessage("OnLevelWasLoaded", level);
			}
		}
	}

	public class Object {
		public string name { get; set; }

		/// <summary>
		/// GameObject.Find no longer finds the object.
		/// </summary>
		public static void Destroy(GameObject go) {
			GameObject.All.Remove(go);
		}

		/// <summary>
		/// The object outlives level loads when it is the root of its hierarchy.
		/// </summary>
		public static void DontDestroyOnLoad(GameObject go) {
			go.keptOnLoad = true;
		}
	}

	public sealed class GameObject : Object {
		/// <summary>
		/// Every object not yet destroyed.
		/// </summary>
		internal static readonly List<GameObject> All = new List<GameObject>();

		private readonly List<Component> _components = new List<Component>();
		private bool _active = true;
		internal bool keptOnLoad = false;

		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			All.Add(this);
		}

		public Transform transform { get; private set; }

		/// <summary>
		/// Activating an object wakes the components that it holds.
		/// </summary>
		public void SetActive(bool value) {
			_active = value;
			AwakeComponents();
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			_components.Add(component);
			AwakeComponents();
			return component;
		}

		public T GetComponent<T>() {
			return _components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Calls the named method, private ones too, on each component that has it, with the value
		/// when the method takes one.
		/// </summary>
		public void SendMessage(string methodName, object value = null) {
			foreach (Component component in _components.ToArray()) {
				Invoke(component, methodName, value);
			}
		}

		/// <summary>
		/// Finds an active object by name.
		/// </summary>
		public static GameObject Find(string name) {
			return All.Find(go => go._active && go.name == name);
		}

		internal GameObject Root() {
			Transform root = transform;
			while (root.parent != null) {
				root = root.parent;
			}
			return root.gameObject;
		}

		/// <summary>
		/// As in Unity, Awake runs once, when the component is on an active object.
		/// </summary>
		private void AwakeComponents() {
			foreach (Component component in _components.ToArray()) {
				if (_active && !component.awoken) {
					component.awoken = true;
					Invoke(component, "Awake", null);
				}
			}
		}

		private static void Invoke(Component component, string methodName, object value) {
			MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) {
				method.Invoke(component, method.GetParameters().Length == 0 ? null : new object[]{value});
			}
		}
	}

	public class Component : Object {
		internal bool awoken = false;

		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}
	}

	public class MonoBehaviour : Component {
	}

	public class Transform : Component {
		public Transform parent { get; set; }
	}
}
