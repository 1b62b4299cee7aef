/*
 * Fetches data from a caller-given URL with a GET. A request can be marked local, which skips the
 * base request preparation.
 */
using Valtelor;

using UnityEngine;

namespace Valtelor
{
    public class ExternalDataRequest : APIRequest
    {
        public ExternalDataRequest( string dataURL ) : this( dataURL, false ) { }

        public ExternalDataRequest(string dataURL, bool localRequest) : base( RequestType.None )
        {
            // The URL is set directly, so no API path is built, and Initialize() leaves it
            // unchanged.
            URL = dataURL;
            LocalRequest = localRequest;
        }

		public override void Initialize()
		{
			base.Initialize();
			RequiresValidIdentifier = true;
            // Set after base.Initialize() so the GET setting takes precedence.
            IsPost = false;
		}

        public bool LocalRequest
        {
            get;
            set;
        }

        /// <summary>
        /// For a local request the base PrepareRequest() is not called. The one-argument
        /// constructor makes LocalRequest false, so base preparation runs.
        /// </summary>
        public override void PrepareRequest()
        {
            if (!LocalRequest)
            {
                base.PrepareRequest();
            }
        }
    }
}
