/*
 * A plain value type holding one named object's position, rotation and an extra angle, and it is
 * copied on assignment.
 */
using UnityEngine;

namespace AssemblyCSharpfirstpass
{
	public struct SolutionEntity
	{
		public string name;
		public Vector3 pos;
		public Quaternion rot;
		public float angle;
	}
}
