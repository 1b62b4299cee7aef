 /*
  * Holds one achievement tier's progress (title, description, icon, completion flag, progress and
  * goal counts, update time). It saves and loads itself through the base class's generic helpers,
  * typed to this class.
  */
 using System.Xml.Serialization;

namespace Valtelor{
	[System.Serializable]
	[XmlRootAttribute("AchievementProgressResponse")]
	public class AchievementProgressResponse: DefaultGSONResponse{
		public long achievementId;
		public long achievementTierId;
		public string title;
		public string description;
		public AssetShortResponse icon;
		public bool completed;
		public long progressCount;
		public long goalCount;
		public long dateUpdated;
		
		public AchievementProgressResponse(){}

		public override void Save(string path){
			this.Save<AchievementProgressResponse> (path);
		}

		/// <summary>
		/// Declared new to hide the base Load, so callers get an AchievementProgressResponse
		/// without casting.
		/// </summary>
		public new static AchievementProgressResponse Load(string path){
			return BaseGSONResponse.Load<AchievementProgressResponse>(path);
		}
	}
}
