// Stand-in of the Unity engine: the attributes the project's scripts put on their classes. Not Unity's code.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent)
		{
		}

		public RequireComponent(Type requiredComponent, Type requiredComponent2)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
		public ExecuteInEditMode()
		{
		}
	}
}
