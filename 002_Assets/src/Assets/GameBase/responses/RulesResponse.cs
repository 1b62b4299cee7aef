/*
 * One rule: its id, title and description, its rule type (id, title and description), and a value
 * with its value type. ruleValue is kept as a string whatever ruleValueType says, so any
 * conversion by that type is left to the reader.
 */
using System;
using System.Xml.Serialization;
using Valtelor;

[XmlRoot("RulesResponse")]
public class RulesResponse : DefaultGSONResponse
{
    [XmlElement("ruleId", Type = typeof(System.Int64))]
    public long ruleId;
    
    [XmlElement("title", Type = typeof(System.String))]
    public string title;
    
    [XmlElement("description", Type = typeof(System.String))]
    public string description;
    
    [XmlElement("ruleTypeId", Type = typeof(System.Int64))]
    public long ruleTypeId;
    
    [XmlElement("ruleTypeTitle", Type = typeof(System.String))]
    public string ruleTypeTitle;
    
    [XmlElement("ruleTypeDescription", Type = typeof(System.String))]
    public string ruleTypeDescription;
    
    [XmlElement("ruleValueType", Type = typeof(System.String))]
    public string ruleValueType;
    
    [XmlElement("ruleValue", Type = typeof(System.String))]
    public string ruleValue;
    
    public RulesResponse() : base()
    {
        
    }
}
