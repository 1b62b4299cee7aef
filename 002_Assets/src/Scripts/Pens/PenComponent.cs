/*
 * Writes one pen object as a "pen" XML element. The element holds the GameObject name as type, the
 * world position and rotation as comma-separated invariant-culture numbers, and the PolyMeshScript
 * thickness and closed flag, followed by one child "point" element per line point. The caller owns
 * the writer and the surrounding document; serialize only opens and closes its own element.
 */
using System.Globalization;
using System.Xml;
using UnityEngine;

public class PenComponent : MonoBehaviour
{
    public Texture2D toolbarTexture;

    public void serialize(XmlWriter writer)
    {
        Vector3 pos = this.gameObject.transform.position;
        Quaternion rot = this.gameObject.transform.rotation;

        writer.WriteStartElement("pen");
        writer.WriteAttributeString("type", this.gameObject.name);
        writer.WriteAttributeString("pos", string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", pos.x, pos.y, pos.z));
        writer.WriteAttributeString("rot", string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}, {3}", rot.x, rot.y, rot.z, rot.w));

        // Requires a PolyMeshScript on the same GameObject; its MeshData supplies the thickness,
        // the closed flag and the points.
        PolyMeshScript penComponent = this.gameObject.GetComponent<PolyMeshScript>();
        writer.WriteAttributeString("thickness", string.Format(CultureInfo.InvariantCulture, "{0}", penComponent.MeshData.Thickness));
        writer.WriteAttributeString("closed", string.Format("{0}", penComponent.MeshData.ClosedSet));
        foreach (Vector3 position in penComponent.MeshData.LinePoints3D)
        {
            writer.WriteStartElement("point");
            // Only x and y of each point are kept and z is always written as 0, so (1.5, 2, 7)
            // becomes "1.5,2,0".
            writer.WriteAttributeString("pos", string.Format(CultureInfo.InvariantCulture, "{0},{1},0", position.x, position.y));
            writer.WriteEndElement();
        }

        writer.WriteEndElement();
    }
}
