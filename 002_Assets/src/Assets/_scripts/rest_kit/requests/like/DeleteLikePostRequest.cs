/*
 * Posts a likable object's type and id as a POST to the versioned like endpoint.
 */
using Valtelor;

using System;
using UnityEngine;

namespace Valtelor
{
 public class DeleteLikePostRequest : APIRequest 
 {

		/// <summary>
		/// Calls base() with no RequestType and sets neither type nor id, leaving both at their
		/// type defaults.
		/// </summary>
		public DeleteLikePostRequest() : base() { }

		public DeleteLikePostRequest(FlagObjectType objectType, long objectId) : base(RequestType.None)
        {
			LikableType = objectType;
            LikableId = objectId;
        }

		public override void Initialize()
		{
			base.Initialize();

			API = String.Format("/api/{0}/like", APIRequest.API_VERSION);

			RequiresValidIdentifier = true;

			IsPost = true;
		}

				
		/// <summary>
		/// NOT_USED for the type and 0 for the id are the listed validation values.
		/// </summary>
		[FieldRequiresValidation(new object [] {FlagObjectType.NOT_USED})]
                [Required]
                [FieldData("likableType")]
                public FlagObjectType LikableType { get; set; }

								
		[FieldRequiresValidation(new object [] {0})]
                [Required]
                [FieldData("likableId")]
                public Int64 LikableId { get; set; }
	}
}
