/*
 * Posts the removal of a flag on an object, named by type and id, to a fixed 1.0 delete endpoint.
 * The type is stored as its enum name, so both the constructor and setItemBeingFlaggedType convert
 * FlagObjectType with ToString().
 */
using Valtelor;

using System;
using UnityEngine;

namespace Valtelor
{
 public class DeleteFlagRequest : APIRequest 
 {

		/// <summary>
		/// The parameterless form yields "NOT_USED" and 0, values that both validation lists name.
		/// </summary>
		public DeleteFlagRequest() : this(FlagObjectType.NOT_USED, 0) { }

        public DeleteFlagRequest(FlagObjectType objectType, long objectId) : base(RequestType.None)
        {
			ItemBeingFlaggedType = objectType.ToString();
            ItemBeingFlaggedId = objectId;
        }

		public override void Initialize()
		{
			base.Initialize();

			API = "/api/1.0/flag/delete";
			RequiresValidIdentifier = true;

			IsPost = true;
		}

				
		/// <summary>
		/// "NOT_USED" appears as a string because the property holds the enum name;
		/// FlagObjectType.NOT_USED becomes "NOT_USED".
		/// </summary>
		[FieldRequiresValidation(new object [] {null, "", "NOT_USED"})]
                [Required]
                [FieldData("itemBeingFlaggedType")]
                public String ItemBeingFlaggedType { get; set; }

								
		/// <summary>
		/// null and 0 are the listed validation values for the id.
		/// </summary>
		[FieldRequiresValidation(new object [] {null, 0})]
                [Required]
                [FieldData("itemBeingFlaggedId")]
                public Int64 ItemBeingFlaggedId { get; set; }

		public void setItemBeingFlaggedType(FlagObjectType objectType) {
			ItemBeingFlaggedType = objectType.ToString ();
		}
	
	}
}
