using System.Globalization;
using System.Xml;
using UnityEngine;

/// <summary>
/// Marks an ally placed in the level editor. SaveFunctions writes it with serialize; LoadGame makes it again
/// from the prefab of the same name.
/// </summary>
public class AllyComponent : MonoBehaviour {

	public void serialize(XmlWriter writer)
	{
		Vector3 pos = this.gameObject.transform.position;
		Quaternion rot = this.gameObject.transform.rotation;
		Vector3 scale = this.gameObject.transform.localScale;

		// The type is the object's own name, so the name must match a prefab for LoadGame to
		// rebuild it.
		writer.WriteStartElement("ally");
		writer.WriteAttributeString("type", this.gameObject.name);
		// Invariant culture keeps '.' as the decimal point, so commas only ever separate
		// components, whatever the device locale. Position is world space, scale is local, and
		// rotation is an x,y,z,w quaternion.
		writer.WriteAttributeString("pos", string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", pos.x, pos.y, pos.z));
		writer.WriteAttributeString("rot", string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", rot.x, rot.y, rot.z, rot.w));
		writer.WriteAttributeString("scale", string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", scale.x, scale.y, scale.z));
		writer.WriteEndElement();
	}
}
