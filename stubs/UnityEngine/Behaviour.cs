// Stand-in of the Unity engine: Behaviour, MonoBehaviour and the messages sent to scripts by reflection. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		bool enabledFlag = true;
		// OnEnable was sent and OnDisable not yet.
		internal bool isLive;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value)
					return;
				enabledFlag = value;
				RefreshLive();
			}
		}

		// Sends OnEnable/OnDisable when the behaviour starts or stops being enabled on an active object.
		internal void RefreshLive(bool goingAway = false)
		{
			// Only the object's own activeSelf is checked here. In Unity, a behaviour under an
			// inactive parent is not live either, because Unity goes by activeInHierarchy.
			bool live = !goingAway && enabledFlag && awoken && !destroyed && owner != null && owner.activeSelf && !owner.isPrefab && !owner.destroyed;
			if (live == isLive)
				return;
			isLive = live;
			MonoBehaviour b = this as MonoBehaviour;
			if (b != null)
				Messages.Call(b, live ? "OnEnable" : "OnDisable");
		}

		internal override void CopyFrom(Component source)
		{
			enabledFlag = ((Behaviour)source).enabledFlag;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Coroutines.Start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Messages.Find(GetType(), methodName, 0);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Coroutines.Start(this, (IEnumerator)m.Invoke(this, null), methodName);
		}

		public void StopCoroutine(string methodName)
		{
			Coroutines.Stop(this, methodName);
		}

		public void StopAllCoroutines()
		{
			Coroutines.StopAll(this);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}

		// Start runs once, before the behaviour's first Update (or OnGUI).
		internal void EnsureStarted()
		{
			if (started || !isLive)
				return;
			started = true;
			Messages.Call(this, "Start");
		}
	}

	// Finds message methods on a script's class (private ones too) and calls them.
	// An exception in a script is logged and the frame goes on, as in Unity.
	internal static class Messages
	{
		static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// The most derived instance method with that name and number of parameters.
		internal static MethodInfo Find(Type type, string name, int parameterCount)
		{
			var key = (type, name, parameterCount);
			MethodInfo found;
			if (cache.TryGetValue(key, out found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Flags))
					if (m.Name == name && m.GetParameters().Length == parameterCount && !m.ContainsGenericParameters)
					{
						found = m;
						break;
					}
			cache[key] = found;
			return found;
		}

		internal static bool Call(MonoBehaviour b, string name)
		{
			MethodInfo m = Find(b.GetType(), name, 0);
			if (m == null)
				return false;
			Invoke(b, m, null);
			return true;
		}

		internal static bool Call(MonoBehaviour b, string name, object argument)
		{
			MethodInfo m = Find(b.GetType(), name, 1);
			if (m == null)
				return false;
			Invoke(b, m, new object[] { argument });
			return true;
		}

		static void Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try
			{
				object result = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
				IEnumerator routine = result as IEnumerator;
				if (routine != null)
					Coroutines.Start(b, routine, m.Name);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		// SendMessage: every script on an active object with a method of that name gets it;
		// a one-parameter method gets the value, a parameterless one is called without it.
		internal static bool Send(GameObject go, string name, object value)
		{
			if (go == null || !go.activeSelf || go.isPrefab)
				return false;
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.destroyed)
					continue;
				MethodInfo one = Find(b.GetType(), name, 1);
				MethodInfo none = Find(b.GetType(), name, 0);
				object argument;
				if (one != null && Fits(one.GetParameters()[0].ParameterType, value, out argument))
					Invoke(b, one, new object[] { argument });
				else if (none != null)
					Invoke(b, none, null);
				else if (one != null)
				{
					Debug.LogError("Failed to call function " + name + " of class " + b.GetType().Name + ": the parameter does not match.");
					continue;
				}
				else
					continue;
				received = true;
			}
			return received;
		}

		static bool Fits(Type parameterType, object value, out object argument)
		{
			argument = value;
			if (value == null)
			{
				if (parameterType.IsValueType && Nullable.GetUnderlyingType(parameterType) == null)
					argument = Activator.CreateInstance(parameterType);
				return true;
			}
			if (parameterType.IsInstanceOfType(value))
				return true;
			if (value is IConvertible && (parameterType.IsPrimitive || parameterType == typeof(string)))
			{
				try
				{
					argument = Convert.ChangeType(value, parameterType);
					return true;
				}
				catch (Exception)
				{
				}
			}
			return false;
		}

		internal static void CheckReceiver(bool received, string name, SendMessageOptions options)
		{
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}
	}
}
