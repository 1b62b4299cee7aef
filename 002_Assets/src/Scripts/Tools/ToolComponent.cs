using System.Xml;
using UnityEngine;

public class ToolComponent : MonoBehaviour
{
    public Texture2D toolbarTexture;

    // Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Writes one empty "tool" element carrying the object's name and the count the caller passes
    /// in.
    /// </summary>
    public void serialize(XmlWriter writer, int count)
    {
        writer.WriteStartElement("tool");
        writer.WriteAttributeString("type", this.gameObject.name);
        writer.WriteAttributeString("count", count.ToString());
        writer.WriteEndElement();
    }
}
