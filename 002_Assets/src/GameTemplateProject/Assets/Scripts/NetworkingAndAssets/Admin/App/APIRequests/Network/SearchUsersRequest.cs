/*
 * Searches the users by name.
 *
 * Required Parameters
 * - q (string): search string
 *
 * Optional Parameters
 * - startIndex (int): index of the first result. Default is 0.
 * - resultsPerPage (int): page size.
 *
 * Return Value:
 * - connections, hasMoreResults
*/
namespace Valtelor
{
    public class SearchUsersRequest : APIRequest
    {
        public SearchUsersRequest() : base(RequestType.None) { }

        public override void Initialize()
        {
            base.Initialize();
            API = string.Format("/api/{0}/consumer/search", API_VERSION);
            RequiresValidIdentifier = true;
            IsPost = true;
        }

        [Required]
        [DefaultValue("")]
        [FieldData("q")]
        [FieldRequiresValidation(null)]
        public string SearchString { get; set; }

        [Optional]
        [FieldData("startIndex")]
        public int StartIndex { get; set; }

        [Optional]
        [FieldData("resultsPerPage")]
        public int ResultsPerPage { get; set; }
    }
}
