// Stand-in for Unity's GameObject and Transform: components, activation (Awake and OnEnable when an object
// becomes active in the hierarchy) and a plain transform whose world position is its parent's plus its own.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Deactivating calls nothing on the components in this stub, unlike Unity, which sends
	/// OnDisable to each enabled behaviour.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";

		public Transform transform { get; }
		public bool activeSelf { get; internal set; } = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parentTransform is null || transform.parentTransform.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			bool wasActive = activeInHierarchy;
			activeSelf = value;
			if (!wasActive)
			{
				Engine.Activate(this);
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			if (activeInHierarchy)
			{
				Engine.Enable(component);
			}
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (var component in components)
			{
				if (component is T found && !component.destroyed)
				{
					return found;
				}
			}
			return default;
		}
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 position
		{
			// World position here is the parent's position plus the local one, ignoring the
			// parent's rotation and scale, unlike Unity, which applies both.
			get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
		}

		// Setting the parent keeps the world position.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				var world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
			}
		}

		internal Vector3 lossyScale
		{
			get
			{
				var scale = localScale;
				for (var up = parentTransform; !(up is null); up = up.parentTransform)
				{
					scale = new Vector3(scale.x * up.localScale.x, scale.y * up.localScale.y, scale.z * up.localScale.z);
				}
				return scale;
			}
		}
	}
}
