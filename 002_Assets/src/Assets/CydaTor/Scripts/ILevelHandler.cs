/*
 * A contract for loading a level from an XmlNodeList, even though the parameter is named rootNode.
 */
using System.Xml;

public interface ILevelHandler
{
    void LoadLevel(XmlNodeList rootNode);
}
