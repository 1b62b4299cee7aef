/*
 * A list of rules read from the items array; it stays null when absent.
 */
using System.Xml.Serialization;
using Valtelor;

[XmlRoot("RuleListResponse")]
public class RuleListResponse : DefaultListGSONResponse
{
    [XmlArray("items")]
    public RulesResponse[] items = null;
    
    public RuleListResponse() : base()
    {
        
    }
}
