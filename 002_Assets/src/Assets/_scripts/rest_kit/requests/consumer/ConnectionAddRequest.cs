/*
 * Posts a request to add a connection with another account to the versioned consumer connection
 * endpoint. The target account id comes from the constructor. The pending and group ids and the
 * trust, block and follow flags are optional and left for the caller.
 */
using Valtelor;

using System;
using UnityEngine;

namespace Valtelor
{
 public class ConnectionAddRequest : APIRequest 
 {

		/// <summary>
		/// The parameterless form targets account id 0.
		/// </summary>
		public ConnectionAddRequest() : this(0L) { }

		public ConnectionAddRequest(long connectionAccountId) : base(RequestType.None)
		{
			// Only ConnectionAccountId is set here; the other six properties keep their type
			// defaults until a caller assigns them.
			ConnectionAccountId = connectionAccountId;
		}

		public override void Initialize()
		{
			base.Initialize();

			API = string.Format("/api/{0}/consumer/connection/add", APIRequest.API_VERSION);

			RequiresValidIdentifier = true;

			IsPost = true;
		}

				
		/// <summary>
		/// ConnectionId carries no IgnoreOnValues or DefaultValue, unlike the optional fields below
		/// it.
		/// </summary>
		[Optional]
                [FieldData("connectionId")]
                public Int64 ConnectionId { get; set; }

								
		[Optional]
                [FieldData("connectionAccountId")]
                public Int64 ConnectionAccountId { get; set; }

								
		[IgnoreOnValues(null)]
                [Optional]
                [FieldData("pendingId")]
                public Int64 PendingId { get; set; }

								
		[IgnoreOnValues(null)]
                [Optional]
                [FieldData("groupId")]
                public Int64 GroupId { get; set; }

								
		[IgnoreOnValues(null)]
                [Optional]
                [FieldData("isTrusted")]
                public Boolean IsTrusted { get; set; }

								
		[IgnoreOnValues(null)]
                [Optional]
                [FieldData("isBlocked")]
                public Boolean IsBlocked { get; set; }

								
		[IgnoreOnValues(null)]
                [Optional]
                [FieldData("isFollowing")]
                public Boolean IsFollowing { get; set; }

	}
}
