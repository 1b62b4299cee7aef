/*
 * Serializable game rule copied field by field from a RulesResponse; a null response leaves an
 * empty instance. RuleValueType exposes the ruleValueType string as a RuleValueType enum, parsing
 * it case-insensitively and writing the member name back on set.
 */
using System;
using Valtelor;
using System.Xml.Serialization;

namespace Valtelor{
	[Serializable]
	[XmlRootAttribute("RulesData")]
	public class RulesData{
		[XmlElement("ruleId", typeof(long))]
		public long ruleId;
		[XmlElement("title", typeof(string))]
		public string title;
		[XmlElement("description", typeof(string))]
		public string description;
		[XmlElement("ruleTypeId", typeof(long))]
		public long ruleTypeId;
		[XmlElement("ruleTypeTitle", typeof(string))]
		public string ruleTypeTitle;
		[XmlElement("ruleTypeDescription", typeof(string))]
		public string ruleTypeDescription;
		[XmlElement("ruleValueType", typeof(string))]
		public string ruleValueType;
		[XmlElement("ruleValue", typeof(string))]
		public string ruleValue;

		public RulesData(){
		}

		public RulesData(RulesResponse rules){
			if(rules != null)
			{
				this.ruleId = rules.ruleId;
				this.ruleTypeDescription = rules.ruleTypeDescription;
				this.ruleTypeId = rules.ruleTypeId;
				this.ruleTypeTitle = rules.ruleTypeTitle;
				this.ruleValue = rules.ruleValue;
				this.ruleValueType = rules.ruleValueType;
				this.description = rules.description;
				this.title = rules.title;
			}
		}

		public RuleValueType RuleValueType
		{
			get
			{
				// Throws ArgumentNullException when ruleValueType is null, as on a
				// default-constructed instance. Throws ArgumentException for a string that names
				// no member even ignoring case.
				return (RuleValueType)Enum.Parse(typeof(RuleValueType), this.ruleValueType, true);
			}

			set
			{
				this.ruleValueType = value.ToString();
			}
		}
		
		public static explicit operator RulesData(RulesResponse rules)
		{
			RulesData rulesData = new RulesData(rules);
			return rulesData;
		}
	}
}
