/*
 * Adds no fields to DefaultResponse. It only supplies typed Save and Load so the base helpers
 * write and read this type.
 */
using UnityEngine;
using System.Xml.Serialization;

[XmlRoot ("AnalyticsUsageResponse")]
public class AnalyticsUsageResponse : Valtelor.DefaultResponse {

	public AnalyticsUsageResponse() {
		
	}

	public override void Save(string path){
		this.Save<AnalyticsUsageResponse> (path);
	}

	public static new AnalyticsUsageResponse Load(string path){
		return Valtelor.DefaultResponse.Load<AnalyticsUsageResponse>(path);
	}


}
