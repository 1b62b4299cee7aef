// Stand-in of the Unity engine: GameObject, and the scene that holds the live objects. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool isPrefab;
		internal bool dontDestroy;
		string objectTag = "Untagged";
		readonly Transform ownTransform;

		public GameObject(string name)
		{
			this.name = name;
			ownTransform = new Transform();
			ownTransform.owner = this;
			ownTransform.awoken = true;
			components.Add(ownTransform);
			Scene.objects.Add(this);
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public string tag
		{
			get { return objectTag; }
			set { objectTag = value; }
		}

		public int layer { get; set; }

		// Unity 3.5 style: the object's own flag; children keep theirs (see SetActiveRecursively).
		public bool active
		{
			get { return activeSelf; }
			set
			{
				if (activeSelf == value)
					return;
				activeSelf = value;
				if (value)
					Scene.Activated(this);
				else
					Scene.Deactivated(this);
			}
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.SetActiveRecursively(state);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		// Awake (and OnEnable) at once when the object is active, as when Unity adds a script.
		public Component AddComponent(Type componentType)
		{
			Component c = AttachComponent(componentType);
			Serializer.FillDefaults(c);
			Scene.Added(new List<Component> { c });
			return c;
		}

		// Adds a component without sending any message.
		internal Component AttachComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.owner = this;
			components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && !isPrefab)
				Scene.behaviours.Add(b);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (!c.destroyed && c is T)
					return (T)c;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (!c.destroyed && c.GetType().Name == type)
					return c;
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (!c.destroyed && c is T)
					found.Add((T)c);
			return found.ToArray();
		}

		// Finds an active object by name, or by a path of names ("Parent/Child").
		public static GameObject Find(string name)
		{
			if (name == null)
				return null;
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject go in Scene.objects)
			{
				if (go.destroyed || !go.activeSelf || go.name != first)
					continue;
				if (slash < 0)
					return go;
				if (name.StartsWith("/") && go.transform.parent != null)
					continue;
				Transform t = go.transform.FindChild(path.Substring(slash + 1));
				if (t != null && t.gameObject.activeSelf)
					return t.gameObject;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		/// <summary>
		/// Any tag string is accepted, and an unknown one just finds nothing; Unity throws an
		/// exception for a tag that is not defined in its tag manager.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Scene.objects)
				if (!go.destroyed && go.activeSelf && go.tag == tag)
					found.Add(go);
			return found.ToArray();
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			List<Component> added = new List<Component>();
			// Every primitive type gets the same cube mesh and a box collider here; in Unity each
			// type has its own mesh and a matching collider, such as a SphereCollider for a
			// sphere.
			MeshFilter filter = (MeshFilter)go.AttachComponent(typeof(MeshFilter));
			filter.mesh = Mesh.Cube();
			added.Add(filter);
			added.Add(go.AttachComponent(typeof(BoxCollider)));
			added.Add(go.AttachComponent(typeof(MeshRenderer)));
			Scene.Added(added);
			return go;
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = Messages.Send(this, methodName, value);
			Messages.CheckReceiver(received, methodName, options);
		}

		public void SendMessageUpwards(string methodName, object value)
		{
			SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver);
		}

		internal void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			for (Transform t = transform; t != null; t = t.parent)
				received |= Messages.Send(t.gameObject, methodName, value);
			Messages.CheckReceiver(received, methodName, options);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			bool received = Broadcast(this, methodName);
			Messages.CheckReceiver(received, methodName, options);
		}

		static bool Broadcast(GameObject go, string methodName)
		{
			bool received = Messages.Send(go, methodName, null);
			foreach (Transform child in go.transform.children.ToArray())
				received |= Broadcast(child.gameObject, methodName);
			return received;
		}
	}

	// The live objects in creation order, the destroy queue, and the lifecycle messages
	// (Awake, OnEnable, OnDisable, OnDestroy) that follow from adding, activating and destroying.
	internal static class Scene
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<GameObject> prefabs = new List<GameObject>();
		static readonly List<Object> destroyQueue = new List<Object>();

		// While a scene is being built, Awake/OnEnable wait until the build is over,
		// so the builder can set fields first (as a loaded scene has them before Awake).
		static int deferDepth;
		static readonly List<Component> deferred = new List<Component>();

		internal static void BeginDefer()
		{
			deferDepth++;
		}

		internal static void EndDefer()
		{
			if (--deferDepth > 0)
				return;
			List<Component> list = new List<Component>(deferred);
			deferred.Clear();
			AwakeAndEnable(list);
		}

		internal static void Added(List<Component> added)
		{
			if (added.Count == 0 || added[0].gameObject.isPrefab)
				return;
			if (deferDepth > 0)
			{
				deferred.AddRange(added);
				return;
			}
			AwakeAndEnable(added);
		}

		static bool IsLiveObject(GameObject go)
		{
			return !go.destroyed && go.activeSelf && !go.isPrefab;
		}

		// All Awakes first, then OnEnable of the enabled behaviours.
		static void AwakeAndEnable(List<Component> list)
		{
			foreach (Component c in list)
			{
				if (c.awoken || c.destroyed || !IsLiveObject(c.gameObject))
					continue;
				c.awoken = true;
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null)
					Messages.Call(b, "Awake");
			}
			foreach (Component c in list)
			{
				Behaviour b = c as Behaviour;
				if (b != null)
					b.RefreshLive();
			}
		}

		internal static void Activated(GameObject go)
		{
			if (go.isPrefab || go.destroyed)
				return;
			if (deferDepth > 0)
			{
				deferred.AddRange(go.components);
				return;
			}
			AwakeAndEnable(new List<Component>(go.components));
		}

		internal static void Deactivated(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b != null)
					b.RefreshLive();
				MonoBehaviour m = c as MonoBehaviour;
				if (m != null)
					Coroutines.StopAll(m);
			}
		}

		// Takes an object and its children out of the scene: no messages, not found, kept across loads.
		internal static void MakePrefab(GameObject go)
		{
			go.isPrefab = true;
			objects.Remove(go);
			prefabs.Add(go);
			foreach (Component c in go.components)
			{
				deferred.Remove(c);
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null)
					behaviours.Remove(b);
			}
			foreach (Transform child in go.transform.children)
				MakePrefab(child.gameObject);
		}

		internal static void QueueDestroy(Object obj)
		{
			if (obj == null || destroyQueue.Contains(obj))
				return;
			destroyQueue.Add(obj);
		}

		internal static void FlushDestroyQueue()
		{
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o.destroyed)
				return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				DestroyObject(go);
				return;
			}
			if (o is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead.");
				return;
			}
			Component c = o as Component;
			if (c != null)
			{
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
				return;
			}
			o.destroyed = true;
		}

		static void DestroyObject(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (!(c is Transform))
					DestroyComponent(c);
			foreach (Transform child in go.transform.children.ToArray())
				DestroyObject(child.gameObject);
			Transform parent = go.transform.parent;
			if (parent != null)
				parent.children.Remove(go.transform);
			go.transform.destroyed = true;
			go.destroyed = true;
			objects.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed)
				return;
			Behaviour b = c as Behaviour;
			if (b != null)
				b.RefreshLive(true);
			MonoBehaviour m = c as MonoBehaviour;
			if (m != null)
			{
				Coroutines.StopAll(m);
				if (m.awoken)
					Messages.Call(m, "OnDestroy");
				behaviours.Remove(m);
			}
			c.destroyed = true;
		}

		// Scene change: everything not kept with DontDestroyOnLoad goes, at once.
		internal static void DestroyForLoad()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || go.transform.parent != null)
					continue;
				if (!go.dontDestroy)
					DestroyObject(go);
			}
		}

		// Host.Reset: the scene's objects are destroyed as when the player quits (OnDestroy), then everything, prefabs too, goes without messages.
		internal static void Clear()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null)
					DestroyObject(go);
			foreach (GameObject go in objects)
				MarkDestroyed(go);
			foreach (MonoBehaviour b in behaviours)
				MarkDestroyed(b.gameObject);
			foreach (Component c in deferred)
				MarkDestroyed(c.gameObject);
			foreach (GameObject go in prefabs)
				MarkDestroyed(go);
			prefabs.Clear();
			objects.Clear();
			behaviours.Clear();
			deferred.Clear();
			destroyQueue.Clear();
			deferDepth = 0;
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components)
				c.destroyed = true;
		}
	}
}
