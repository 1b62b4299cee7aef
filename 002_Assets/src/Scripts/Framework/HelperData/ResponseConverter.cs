/*
 * Base class for data objects built from responses deriving from DefaultTrackableGSONResponse,
 * holding the owner, results, scores and permission fields they share. A subclass calls
 * ConvertToData with its response type T to fill these fields. Nested score and permission
 * responses are converted through their explicit cast operators. Visibility is stored as a string
 * for XML and exposed as a PermissionsVisibility enum.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using Valtelor;

namespace Valtelor{
	[Serializable]
	[XmlRootAttribute("ResponseConverter")]
	public abstract class ResponseConverter<T> where T : DefaultTrackableGSONResponse
	{
		[XmlElement("owner", typeof(OwnerResponse))]
		public OwnerResponse owner;
		[XmlIgnore]
		public ResultsData results;
		[XmlElement("completed", typeof(bool))]
		public bool completed;
		[XmlElement("downloaded", typeof(bool))]
		public bool downloaded;
		[XmlElement("hasMoreResults", typeof(bool))]
		public bool hasMoreResults;
		[XmlElement("title", typeof(string))]
		public string title = string.Empty;
		[XmlElement("description", typeof(string))]
		public string description = string.Empty;
		[XmlArray("scores")]
		public List<ScoreData> scores = new List<ScoreData>();
		/// <summary>
		/// Defaults to PUBLIC so the Visibility getter can parse a freshly created instance.
		/// </summary>
		[XmlElement("visiblity", typeof(string))]
		public string visibility = PermissionsVisibility.PUBLIC.ToString();
		[XmlArray("permissions")]
		public List<UserPermissionsData> permissions = new List<UserPermissionsData>();
		[XmlElement("publicPermissions", typeof(PermissionsData))]
		public PermissionsData publicPermissions = new PermissionsData();
		
		protected ResponseConverter ()
		{
		}
		
		[XmlIgnore]
		public PermissionsVisibility Visibility {
			get {
				// The parse ignores case. A null string or one naming no member throws.
				return (PermissionsVisibility) Enum.Parse(typeof(PermissionsVisibility), this.visibility, true);
			}
			set {
				this.visibility = value.ToString();
			}
		}

		/// <summary>
		/// response must not be null. Permissions and scores are appended to the existing lists
		/// rather than replacing them, so calling this twice on one instance duplicates entries.
		/// Without a userPermissionsList, visibility and publicPermissions keep their defaults.
		/// </summary>
		protected virtual void ConvertToData(T response)
		{
			this.owner = response.owner;
			this.results = (ResultsData)response.results;
			if(response.userPermissionsList != null){
				this.visibility = response.userPermissionsList.getVisibility();
				this.publicPermissions = (PermissionsData)response.userPermissionsList.publicPermissions;
				foreach(UserPermissionsResponse permissions in response.userPermissionsList.userPermissions){
					UserPermissionsData permissionsData = (UserPermissionsData)permissions;
					this.permissions.Add(permissionsData);
				}
			}
			// Either the scores wrapper or its item list may be null. In both cases scores is left
			// as it was.
			if(response.scores != null && response.scores.items != null){
				foreach(ScoreResponse score in response.scores.items){
					ScoreData scoreData = (ScoreData)score;
					this.scores.Add(scoreData);
				}
			}
		}
	}

	[Serializable]
	public class ResultsData
	{
		public ResultsData ()
		{
		}

		public ResultsData(ResultsResponse results)
		{
			if(results != null){
			}
		}

		public static explicit operator ResultsData(ResultsResponse results)
		{
			ResultsData resultsData = new ResultsData(results);
			return resultsData;
		}
	}
}
