/*
 * Response for a trackable item: the base status plus its action, owner, results, user permissions
 * and scores, each read from its own XML element.
 */
using System.Xml.Serialization;
using Valtelor;

[XmlRoot("DefaultTrackableGSONResponse")]
public class DefaultTrackableGSONResponse : DefaultGSONResponse
{
	[XmlElement("action", typeof(string))]
	public string action;

	[XmlElement("owner", typeof(OwnerResponse))]
	public OwnerResponse owner;

	[XmlElement("results", typeof(ResultsResponse))]
	public ResultsResponse results;

	[XmlElement("userPermissionsList", typeof(UserPermissionsListResponse))]
	public UserPermissionsListResponse userPermissionsList;

	[XmlElement("scores", typeof(ScoreListResponse))]
	public ScoreListResponse scores;

	public DefaultTrackableGSONResponse() : base()
	{
	}
}
