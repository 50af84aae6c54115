// Stand-in for UnityEngine.Object, GameObject, Component, Behaviour and MonoBehaviour (Unity 4 API):
// named objects in one scene, their components, activation, messages, Invoke and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		private string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object aLeft, Object aRight)
		{
			bool leftNull = (object)aLeft == null || aLeft.destroyed;
			bool rightNull = (object)aRight == null || aRight.destroyed;
			if (leftNull || rightNull)
				return leftNull && rightNull;
			return ReferenceEquals(aLeft, aRight);
		}

		public static bool operator !=(Object aLeft, Object aRight) { return !(aLeft == aRight); }

		public static implicit operator bool(Object aObject) { return aObject != null; }

		public override bool Equals(object aOther) { return aOther is Object && this == (Object)aOther; }

		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Gives only the name. Unity appends the type in brackets, as "name (Type)".
		/// </summary>
		public override string ToString() { return name; }

		public static Object Instantiate(Object aOriginal) { return Prefab.instantiate(aOriginal); }

		public static Object Instantiate(Object aOriginal, Vector3 aPosition, Quaternion aRotation)
		{
			Object copy = Prefab.instantiate(aOriginal);
			GameObject copyObject = copy is Component ? ((Component)copy).gameObject : copy as GameObject;
			if (copyObject != null)
			{
				copyObject.transform.position = aPosition;
				copyObject.transform.localRotation = aRotation;
			}
			return copy;
		}

		public static void Destroy(Object aObject) { Destroy(aObject, 0f); }

		// Unity destroys at the end of the frame, or after the delay
		public static void Destroy(Object aObject, float aDelay) { Engine.destroyLater(aObject, aDelay); }

		public static void DestroyImmediate(Object aObject) { Engine.destroyNow(aObject); }

		/// <summary>
		/// Empty body: nothing is marked. In Unity, the object would survive the next scene load.
		/// </summary>
		public static void DontDestroyOnLoad(Object aObject) { }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public Renderer renderer { get { return owner.GetComponent<Renderer>(); } }
		public Camera camera { get { return owner.GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return owner.GetComponent<ParticleSystem>(); } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(Type aType) { return owner.GetComponent(aType); }
		public Component GetComponent(string aType) { return owner.GetComponent(aType); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool aIncludeInactive = false) { return owner.GetComponentsInChildren<T>(aIncludeInactive); }
		public void SendMessage(string aMethod, object aValue = null, SendMessageOptions aOptions = SendMessageOptions.RequireReceiver) { owner.SendMessage(aMethod, aValue, aOptions); }
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;
		internal bool awoken;
		internal bool started;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				if (owner != null && owner.activeInHierarchy && awoken)
					Messages.call(this, value ? "OnEnable" : "OnDisable", null);
			}
		}
	}

	public class Coroutine
	{
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal MonoBehaviour behaviour;
		internal string methodName;
		internal object waitFor;
		internal bool finished;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator aRoutine) { return Engine.startCoroutine(this, aRoutine, null); }

		public Coroutine StartCoroutine(string aMethod) { return StartCoroutine(aMethod, null); }

		public Coroutine StartCoroutine(string aMethod, object aValue)
		{
			IEnumerator routine = Messages.call(this, aMethod, aValue) as IEnumerator;
			return routine == null ? null : Engine.startCoroutine(this, routine, aMethod);
		}

		// as in Unity, only a coroutine started by name can be stopped by name
		public void StopCoroutine(string aMethod) { Engine.stopCoroutines(this, aMethod); }

		public void StopAllCoroutines() { Engine.stopCoroutines(this, null); }

		public void Invoke(string aMethod, float aDelay) { Engine.invoke(this, aMethod, aDelay); }

		public void CancelInvoke() { Engine.cancelInvoke(this, null); }

		public void CancelInvoke(string aMethod) { Engine.cancelInvoke(this, aMethod); }

		public static void print(object aMessage) { Debug.Log(aMessage); }
	}

	public class GameObject : Object
	{
		private bool isActive = true;
		internal bool isTemplate;
		internal List<Component> components = new List<Component>();
		private Transform ownTransform;

		/// <summary>
		/// Any string is accepted. Unity's tag setter throws for a tag that is not defined in the
		/// project.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string aName)
		{
			name = aName;
			ownTransform = new Transform();
			ownTransform.owner = this;
			components.Add(ownTransform);
			if (!Prefab.loading)
				Engine.roots.Add(this);
			else
				isTemplate = true;
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return isActive; } }
		public bool activeInHierarchy { get { return isActive && !destroyed && (ownTransform.parent == null ? !isTemplate : ownTransform.parent.gameObject.activeInHierarchy); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public void SetActive(bool aValue)
		{
			if (isActive == aValue)
				return;
			bool wasActive = activeInHierarchy;
			isActive = aValue;
			if (!wasActive && activeInHierarchy)
				Engine.activate(this);
			else if (wasActive && !activeInHierarchy)
				Engine.deactivate(this);
		}

		public static GameObject Find(string aName)
		{
			string[] path = aName.Split('/');
			foreach (GameObject candidate in Engine.allObjects(false))
			{
				if (candidate.name != path[0])
					continue;
				Transform found = candidate.transform;
				for (int i = 1; i < path.Length && found != null; i++)
					found = found.Find(path[i]);
				if (found != null && found.gameObject.activeInHierarchy)
					return found.gameObject;
			}
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components)
				if (component is T)
					return (T)(object)component;
			return default(T);
		}

		public Component GetComponent(Type aType)
		{
			foreach (Component component in components)
				if (aType.IsInstanceOfType(component))
					return component;
			return null;
		}

		public Component GetComponent(string aType)
		{
			foreach (Component component in components)
				for (Type type = component.GetType(); type != null; type = type.BaseType)
					if (type.Name == aType)
						return component;
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			T[] found = GetComponentsInChildren<T>(false);
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool aIncludeInactive = false)
		{
			List<T> found = new List<T>();
			collect(found, aIncludeInactive);
			return found.ToArray();
		}

		private void collect<T>(List<T> aFound, bool aIncludeInactive)
		{
			if (!aIncludeInactive && !activeInHierarchy && !isTemplate)
				return;
			foreach (Component component in components)
				if (component is T)
					aFound.Add((T)(object)component);
			foreach (Transform child in ownTransform)
				child.gameObject.collect(aFound, aIncludeInactive);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type aType)
		{
			Component component = Engine.attach(this, aType);
			if (activeInHierarchy && !Engine.sceneLoading)
				Engine.awake(component);
			return component;
		}

		/// <summary>
		/// aOptions is ignored, so a message that no component handles passes silently. Unity logs
		/// an error under RequireReceiver.
		/// </summary>
		public void SendMessage(string aMethod, object aValue = null, SendMessageOptions aOptions = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy)
				return;
			foreach (Component component in components.ToArray())
				if (component is MonoBehaviour && !component.destroyed)
					Messages.callAsRoutine((MonoBehaviour)component, aMethod, aValue);
		}

		public void BroadcastMessage(string aMethod, object aValue = null, SendMessageOptions aOptions = SendMessageOptions.RequireReceiver)
		{
			SendMessage(aMethod, aValue, aOptions);
			foreach (Transform child in ownTransform.children())
				child.gameObject.BroadcastMessage(aMethod, aValue, aOptions);
		}
	}
}
