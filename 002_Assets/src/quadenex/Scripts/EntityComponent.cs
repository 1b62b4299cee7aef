using System.Globalization;
using System.Xml;
using UnityEngine;

/// <summary>
/// Marks the start point, the goal and the tools placed in a level. SaveFunctions writes the start point and
/// the goal with serialize; LoadGame puts them back where the entity says.
/// </summary>
public class EntityComponent : MonoBehaviour {

	public void serialize(XmlWriter writer)
	{
		Vector3 pos = this.gameObject.transform.position;
		Quaternion rot = this.gameObject.transform.rotation;

		// Only position and rotation are written, so an entity's scale is not saved. Number
		// formats match AllyComponent: invariant culture, comma separated.
		writer.WriteStartElement("entity");
		writer.WriteAttributeString("type", this.gameObject.name);
		writer.WriteAttributeString("pos", string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", pos.x, pos.y, pos.z));
		writer.WriteAttributeString("rot", string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", rot.x, rot.y, rot.z, rot.w));
		writer.WriteEndElement();
	}
}
