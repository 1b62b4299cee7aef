/*
 * Holds rewards inside one items element, each nested as a child named after its type.
 */
using System.Xml.Serialization;
using Valtelor;

[XmlRoot("RewardListResponse")]
public class RewardListResponse : DefaultListGSONResponse
{
    [XmlArray("items")]
    public RewardResponse[] items = null;
    
    public RewardListResponse() : base()
    {
        
    }
    
    public override void Save(string path)
    {
        Save<RewardListResponse>(path);
    }
}
