using System.Globalization;
using System.Xml;
using UnityEngine;

/// <summary>
/// Marks an obstacle or enemy placed in the level editor. SaveFunctions writes it with serialize (with the launch of
/// a flying one); LoadGame makes it again from the prefab of the same name.
/// </summary>
public class ObstacleComponent : MonoBehaviour {

	/// <summary>
	/// Writes one "obstacle" element whose type is this object's name, so that name must match the
	/// prefab LoadGame makes it from.
	/// </summary>
	public void serialize(XmlWriter writer)
	{
		Vector3 pos = this.gameObject.transform.position;
		Quaternion rot = this.gameObject.transform.rotation;
		Vector3 scale = this.gameObject.transform.localScale;

		writer.WriteStartElement("obstacle");
		writer.WriteAttributeString("type", this.gameObject.name);
		// The invariant culture keeps "." as the decimal mark, so the commas can only be
		// separators. The rotation goes as the quaternion's x, y, z, w.
		writer.WriteAttributeString("pos", string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", pos.x, pos.y, pos.z));
		writer.WriteAttributeString("rot", string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", rot.x, rot.y, rot.z, rot.w));
		writer.WriteAttributeString("scale", string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", scale.x, scale.y, scale.z));

		// Only objects with InitialDirectionScript (of GamePrefabs' obstacles, the flying enemy)
		// get magnitude and rotation; all others leave both attributes out.
		InitialDirectionScript direction = this.gameObject.GetComponent<InitialDirectionScript>();
		if (direction != null)
		{
			writer.WriteAttributeString("magnitude", string.Format(CultureInfo.InvariantCulture, "{0}", direction.magnitude));
			writer.WriteAttributeString("rotation", string.Format(CultureInfo.InvariantCulture, "{0}", direction.rotation));
		}

		writer.WriteEndElement();
	}
}
