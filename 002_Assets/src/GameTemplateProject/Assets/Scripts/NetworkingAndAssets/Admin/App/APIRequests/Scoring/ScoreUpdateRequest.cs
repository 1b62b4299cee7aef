namespace Valtelor
{
    public class ScoreUpdateRequest : APIRequest
    {
        public ScoreUpdateRequest() : base(RequestType.None) { }

        public override void Initialize()
        {
            base.Initialize();
            API = string.Format("/api/{0}/score/update", API_VERSION);
            RequiresValidIdentifier = true;
            IsPost = true;
        }
    }
}
