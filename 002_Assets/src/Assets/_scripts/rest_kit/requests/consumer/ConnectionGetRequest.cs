/*
 * Posts a paged, searchable query for connections to a fixed 1.0 endpoint. Every filter, sort and
 * paging field is optional, and Initialize() assigns none of them.
 */
using Valtelor;

using System;
using UnityEngine;

namespace Valtelor
{
 public class ConnectionGetRequest : APIRequest 
 {

		public ConnectionGetRequest() : base(RequestType.None) { }

		public override void Initialize()
		{
			base.Initialize();

			// The version is written into the path, not taken from APIRequest.API_VERSION.
			API = "/api/1.0/consumer/connection/get";
			RequiresValidIdentifier = true;

			IsPost = true;
		}

				
		/// <summary>
		/// Held as a String here, whereas ConnectionAddRequest holds the account id as Int64.
		/// </summary>
		[DefaultValue(""), Optional]
                [FieldData("connectionAccountId")]
                public String ConnectionAccountId { get; set; }

								
		[DefaultValue(""), Optional]
                [FieldData("filter")]
                public String FilterOption { get; set; }

								
		[DefaultValue(""), Optional]
                [FieldData("sortField")]
                public String SortingOption { get; set; }

								
		[FieldRequiresValidation(null)]
                [DefaultValue(""), Optional]
                [FieldData("q")]
                public String SearchString { get; set; }

								
		/// <summary>
		/// Sent as "descending", without the underscore the app data requests use for their
		/// ResultsInDescendingOrder.
		/// </summary>
		[DefaultValue((Boolean)false), Optional]
                [FieldData("descending")]
                public Boolean ResultsInDescendingOrder { get; set; }

								
		/// <summary>
		/// Initialize() sets no page values here, unlike the 0 and 25 the app data requests assign.
		/// </summary>
		[DefaultValue(((Int32)0)), Optional]
                [FieldData("_i")]
                public Int32 Page { get; set; }

								
		[DefaultValue(((Int32)0)), Optional]
                [FieldData("_l")]
                public Int32 PageSize { get; set; }

	}
}
