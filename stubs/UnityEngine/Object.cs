// A stand-in for the Unity engine: objects, components and the scene's search, as src/ calls them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }

		/// <summary>
		/// The live GameObjects and components of the loaded scene; prefabs are not in it.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type) {
			return Engine.Scene.Concat<Object>(Engine.Scene.SelectMany(g => g.components)).Where(type.IsInstanceOfType).ToArray();
		}

		/// <summary>
		/// Copies the component's GameObject into the scene as "name(Clone)" and answers the copy's
		/// component.
		/// </summary>
		public static Object Instantiate(Object original) {
			Component component = (Component)original;
			GameObject copy = new GameObject(component.name + "(Clone)");
			foreach (Component c in component.gameObject.components) {
				Component clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			Engine.Scene.Add(copy);
			return copy.components[component.gameObject.components.IndexOf(component)];
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public AudioSource audio {
			get { return GetComponent<AudioSource>(); }
		}

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
	}

	public class Transform : Component {
	}

	public class Camera : Behaviour {
		public static Camera mainCamera {
			get { return (Camera)FindObjectsOfType(typeof(Camera)).FirstOrDefault(); }
		}
	}

	/// <summary>
	/// A declaration only: each scene holds all of its components, as a saved Unity scene does.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public RequireComponent(Type type) {
		}
	}
}
