// Stand-in for the Unity player loop (not a Unity API): the scene's root objects, the frames that
// run Awake, OnEnable, Start, Update, Invoke and coroutines, deferred Destroy, and NGUI's touch
// (a click on an object with an enabled collider and, if it has one, an enabled widget). The start and
// the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every frame advances the clock by exactly this step, unlike Unity, where Time.deltaTime
		/// varies with the real length of each frame.
		/// </summary>
		public const float FRAME = 1f / 30f;

		internal static List<GameObject> roots = new List<GameObject>();
		private static List<Coroutine> coroutines = new List<Coroutine>();
		private static List<Invocation> invocations = new List<Invocation>();
		private static List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();

		// exceptions thrown by game code during a frame, as Unity would log them
		public static List<Exception> errors = new List<Exception>();
		public static Action<string> log;
		public static List<string> openedUrls = new List<string>();
		public static bool quitRequested;

		private class Invocation
		{
			public MonoBehaviour behaviour;
			public string method;
			public float due;
		}

		// empties the scene and points persistent data and PlayerPrefs at aDataPath
		public static void reset(string aDataPath)
		{
			foreach (GameObject root in roots.ToArray())
				destroyNow(root);
			roots.Clear();
			coroutines.Clear();
			invocations.Clear();
			pendingDestroys.Clear();
			errors.Clear();
			openedUrls.Clear();
			AndroidJavaObject.calls.Clear();
			quitRequested = false;
			Time.time = 0f;
			Time.deltaTime = FRAME;
			Input.reset();
			Application.persistentDataPath = aDataPath;
			System.IO.Directory.CreateDirectory(aDataPath);
			PlayerPrefs.load();
		}

		internal static bool sceneLoading;

		// builds the scene's objects, then wakes them all, so that each Awake finds the others
		public static void loadScene(Action aBuild)
		{
			sceneLoading = true;
			try
			{
				aBuild();
			}
			finally
			{
				sceneLoading = false;
			}
			foreach (GameObject item in allObjects(false))
				foreach (Component component in item.components.ToArray())
					awake(component);
		}

		public static IList<GameObject> sceneRoots { get { return roots.AsReadOnly(); } }

		internal static List<GameObject> allObjects(bool aIncludeInactive)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject root in roots.ToArray())
				walk(root, found, aIncludeInactive);
			return found;
		}

		private static void walk(GameObject aObject, List<GameObject> aFound, bool aIncludeInactive)
		{
			if (aObject.destroyed || (!aIncludeInactive && !aObject.activeSelf))
				return;
			aFound.Add(aObject);
			foreach (Transform child in aObject.transform.children())
				walk(child.gameObject, aFound, aIncludeInactive);
		}

		// LIFECYCLE
		internal static Component attach(GameObject aObject, Type aType)
		{
			Component component = (Component)Activator.CreateInstance(aType);
			component.owner = aObject;
			aObject.components.Add(component);
			return component;
		}

		internal static void awake(Component aComponent)
		{
			Behaviour behaviour = aComponent as Behaviour;
			if (behaviour == null || behaviour.awoken || behaviour.destroyed)
				return;
			behaviour.awoken = true;
			Messages.call(behaviour, "Awake", null);
			if (behaviour.enabled && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
				Messages.call(behaviour, "OnEnable", null);
		}

		internal static void activate(GameObject aObject)
		{
			foreach (GameObject item in subtree(aObject, false))
				foreach (Component component in item.components.ToArray())
				{
					Behaviour behaviour = component as Behaviour;
					if (behaviour == null)
						continue;
					if (!behaviour.awoken)
						awake(behaviour);
					else if (behaviour.enabled)
						Messages.call(behaviour, "OnEnable", null);
				}
		}

		internal static void deactivate(GameObject aObject)
		{
			foreach (GameObject item in subtree(aObject, true))
			{
				stopAllOf(item);
				foreach (Component component in item.components.ToArray())
				{
					Behaviour behaviour = component as Behaviour;
					if (behaviour != null && behaviour.awoken && behaviour.enabled)
						Messages.call(behaviour, "OnDisable", null);
				}
			}
		}

		private static List<GameObject> subtree(GameObject aObject, bool aIncludeInactive)
		{
			List<GameObject> found = new List<GameObject>();
			walk(aObject, found, aIncludeInactive);
			return found;
		}

		private static void stopAllOf(GameObject aObject)
		{
			foreach (Coroutine routine in coroutines)
				if (routine.behaviour.gameObject == aObject)
					routine.finished = true;
		}

		internal static void destroyLater(Object aObject, float aDelay)
		{
			if ((object)aObject != null)
				pendingDestroys.Add(new KeyValuePair<Object, float>(aObject, Time.time + aDelay));
		}

		internal static void destroyNow(Object aObject)
		{
			if ((object)aObject == null || aObject.destroyed)
				return;
			GameObject target = aObject as GameObject;
			if (target == null)
			{
				Component component = aObject as Component;
				// A destroyed Transform takes its whole GameObject with it here, unlike Unity,
				// which refuses to destroy a Transform, logs an error and keeps the object.
				if (component is Transform)
					target = component.gameObject;
				else
				{
					destroyComponent(component);
					component.owner.components.Remove(component);
					return;
				}
			}
			if (target.activeInHierarchy)
				deactivate(target);
			foreach (GameObject item in subtree(target, true))
			{
				foreach (Component component in item.components.ToArray())
					destroyComponent(component);
				item.destroyed = true;
			}
			target.transform.detach();
		}

		private static void destroyComponent(Component aComponent)
		{
			Behaviour behaviour = aComponent as Behaviour;
			if (behaviour != null && behaviour.awoken && !behaviour.destroyed)
			{
				if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
					Messages.call(behaviour, "OnDisable", null);
				Messages.call(behaviour, "OnDestroy", null);
			}
			aComponent.destroyed = true;
		}

		// FRAMES
		public static void step()
		{
			Time.deltaTime = FRAME;
			Time.time += FRAME;
			List<GameObject> objects = allObjects(false);
			foreach (GameObject item in objects)
				foreach (Component component in item.components.ToArray())
				{
					Behaviour behaviour = component as Behaviour;
					if (behaviour != null && behaviour.awoken && !behaviour.started && behaviour.enabled && !behaviour.destroyed && item.activeInHierarchy)
					{
						behaviour.started = true;
						Messages.callAsRoutine(behaviour as MonoBehaviour, "Start", null);
					}
				}
			foreach (GameObject item in objects)
				foreach (Component component in item.components.ToArray())
				{
					Behaviour behaviour = component as Behaviour;
					if (behaviour != null && behaviour.started && behaviour.enabled && !behaviour.destroyed && item.activeInHierarchy)
						Messages.call(behaviour, "Update", null);
				}
			runInvocations();
			runCoroutines();
			runDestroys();
			Input.endFrame();
		}

		public static void run(float aSeconds)
		{
			int frames = Math.Max(1, (int)Math.Ceiling(aSeconds / FRAME - 0.001));
			for (int i = 0; i < frames && !quitRequested; i++)
				step();
		}

		private static void runInvocations()
		{
			foreach (Invocation invocation in invocations.ToArray())
			{
				if (invocation.due > Time.time + 0.0001f)
					continue;
				if (invocation.behaviour.destroyed)
				{
					invocations.Remove(invocation);
					continue;
				}
				invocations.Remove(invocation);
				Messages.callAsRoutine(invocation.behaviour, invocation.method, null);
			}
		}

		private static void runDestroys()
		{
			foreach (KeyValuePair<Object, float> pending in pendingDestroys.ToArray())
				if (pending.Value <= Time.time + 0.0001f)
				{
					pendingDestroys.Remove(pending);
					destroyNow(pending.Key);
				}
		}

		// INVOKE
		internal static void invoke(MonoBehaviour aBehaviour, string aMethod, float aDelay)
		{
			Invocation invocation = new Invocation();
			invocation.behaviour = aBehaviour;
			invocation.method = aMethod;
			invocation.due = Time.time + aDelay;
			invocations.Add(invocation);
		}

		internal static void cancelInvoke(MonoBehaviour aBehaviour, string aMethod)
		{
			invocations.RemoveAll(i => i.behaviour == aBehaviour && (aMethod == null || i.method == aMethod));
		}

		// COROUTINES
		internal static Coroutine startCoroutine(MonoBehaviour aBehaviour, IEnumerator aRoutine, string aName)
		{
			Coroutine routine = new Coroutine();
			routine.behaviour = aBehaviour;
			routine.methodName = aName;
			routine.stack.Push(aRoutine);
			coroutines.Add(routine);
			advance(routine);
			return routine;
		}

		internal static void stopCoroutines(MonoBehaviour aBehaviour, string aName)
		{
			foreach (Coroutine routine in coroutines)
				if (routine.behaviour == aBehaviour && (aName == null || routine.methodName == aName))
					routine.finished = true;
		}

		private static void runCoroutines()
		{
			foreach (Coroutine routine in coroutines.ToArray())
			{
				if (routine.finished || routine.behaviour.destroyed)
				{
					routine.finished = true;
					coroutines.Remove(routine);
					continue;
				}
				if (ready(routine.waitFor))
					advance(routine);
			}
		}

		private static bool ready(object aWaitFor)
		{
			if (aWaitFor is WaitForSeconds)
				return ((WaitForSeconds)aWaitFor).until <= Time.time + 0.0001f;
			if (aWaitFor is WWW)
			{
				((WWW)aWaitFor).wait();
				return true;
			}
			if (aWaitFor is Coroutine)
				return ((Coroutine)aWaitFor).finished;
			// Any other yielded value resumes the coroutine at the next frame's check. This covers
			// null, and also WaitForEndOfFrame and WaitForFixedUpdate, unlike Unity, which resumes
			// those at the end of the same frame or after the next physics step.
			return true;
		}

		// runs a coroutine up to its next yield
		private static void advance(Coroutine aRoutine)
		{
			try
			{
				while (aRoutine.stack.Count > 0 && !aRoutine.finished)
				{
					IEnumerator top = aRoutine.stack.Peek();
					if (!top.MoveNext())
					{
						aRoutine.stack.Pop();
						continue;
					}
					object yielded = top.Current;
					if (yielded is IEnumerator)
					{
						aRoutine.stack.Push((IEnumerator)yielded);
						continue;
					}
					if (yielded is WaitForSeconds)
						((WaitForSeconds)yielded).until = Time.time + ((WaitForSeconds)yielded).seconds;
					aRoutine.waitFor = yielded;
					return;
				}
			}
			catch (Exception e)
			{
				report(e);
			}
			aRoutine.finished = true;
		}

		// NGUI TOUCH
		// whether the object is on the screen: not scaled to nothing, and not slid above or below it
		// (the screen is 720 units of NGUI's root high; the game slides popups 800 away). Grids are not
		// laid out here, so sideways places are not to be trusted.
		public static bool onScreen(GameObject aObject)
		{
			Vector3 scale = aObject.transform.lossyScale;
			return scale.x != 0f && scale.y != 0f && Math.Abs(aObject.transform.position.y) < 700f;
		}

		// whether NGUI's camera would touch aObject: active, on the screen, with an enabled collider, and
		// its own widget, if it has one, drawn (the camera passes over a widget that is not)
		public static bool touchable(GameObject aObject)
		{
			if (aObject == null || !aObject.activeInHierarchy || !onScreen(aObject))
				return false;
			Collider collider = aObject.GetComponent<Collider>();
			UIWidget widget = aObject.GetComponent<UIWidget>();
			return collider != null && collider.enabled && (widget == null || widget.enabled);
		}

		// sends OnPress and OnClick to aObject as NGUI's camera does; refused unless it is touchable
		public static bool click(GameObject aObject)
		{
			if (!touchable(aObject))
				return false;
			aObject.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			aObject.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			aObject.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
			return true;
		}

		// sends OnApplicationPause to every active behaviour, as when the phone leaves or resumes the game
		public static void pause(bool aPaused)
		{
			foreach (GameObject item in allObjects(false))
				item.SendMessage("OnApplicationPause", aPaused, SendMessageOptions.DontRequireReceiver);
		}

		internal static void report(Exception aError)
		{
			if (aError is TargetInvocationException && aError.InnerException != null)
				aError = aError.InnerException;
			errors.Add(aError);
			Debug.LogError(aError.ToString());
		}
	}

	// calls a message method by name, as Unity does: public or private, with no or one argument
	internal static class Messages
	{
		private static Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();

		private static MethodInfo find(Type aType, string aMethod, bool aWithValue)
		{
			string key = aType.FullName + ":" + aMethod + ":" + aWithValue;
			MethodInfo found;
			if (cache.TryGetValue(key, out found))
				return found;
			for (Type type = aType; type != null && found == null; type = type.BaseType)
				foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (method.Name != aMethod || method.IsGenericMethod)
						continue;
					int count = method.GetParameters().Length;
					if (count == 1 && aWithValue)
					{
						found = method;
						break;
					}
					if (count == 0 && found == null)
						found = method;
				}
			cache[key] = found;
			return found;
		}

		internal static object call(Component aTarget, string aMethod, object aValue)
		{
			if (aTarget == null)
				return null;
			MethodInfo method = find(aTarget.GetType(), aMethod, aValue != null);
			if (method == null)
				return null;
			try
			{
				return method.Invoke(aTarget, method.GetParameters().Length == 1 ? new object[] { aValue } : null);
			}
			catch (Exception e)
			{
				Engine.report(e);
				return null;
			}
		}

		// a method that returns IEnumerator runs as a coroutine, as Unity does for Start and messages
		internal static void callAsRoutine(MonoBehaviour aTarget, string aMethod, object aValue)
		{
			if (aTarget == null)
				return;
			IEnumerator routine = call(aTarget, aMethod, aValue) as IEnumerator;
			if (routine != null)
				Engine.startCoroutine(aTarget, routine, null);
		}
	}
}
