/*
 * Posts a comment on an object, named by type and id, to the versioned comment endpoint under
 * "notable" keys. AssetIds is kept in step with a private list each time ids are added, so no
 * Validate() override is needed.
 */
using Valtelor;

using System;
using UnityEngine;
using System.Collections.Generic;

namespace Valtelor
{
 public class CommentPostRequest : APIRequest 
 {

		/// <summary>
		/// Calls base() with no RequestType and sets no fields, so the type and id must be assigned
		/// before sending.
		/// </summary>
		public CommentPostRequest() : base() { }

		public override void Initialize()
		{
			base.Initialize();

			API = String.Format("/api/{0}/comment", APIRequest.API_VERSION);

			RequiresValidIdentifier = true;

			IsPost = true;
		}

		/// <summary>
		/// NOT_USED is the listed validation value for the type, and 0 for the id; both fields are
		/// Required.
		/// </summary>
		[FieldRequiresValidation(new object [] {FlagObjectType.NOT_USED})]
                [Required]
                [FieldData("notableType")]
                public FlagObjectType CommentableType { get; set; }

		
		[FieldRequiresValidation(new object [] {0})]
                [Required]
                [FieldData("notableId")]
                public Int64 CommentableId { get; set; }

								
		/// <summary>
		/// The comment's own id is sent under noteId; 0 is its listed skip value.
		/// </summary>
		[IgnoreOnValues(0)]
                [DefaultValue(0), Optional]
                [FieldData("noteId")]
                public Int64 CommentId { get; set; }

								
		[IgnoreOnValues(new object [] {null, ""})]
                [DefaultValue(""), Optional]
                [FieldData("comment")]
                public String Comment { get; set; }

								
		[IgnoreOnValues(new object [] {null, ""})]
                [DefaultValue(""), Optional]
                [FieldData("assetIds")]
                public String AssetIds { get; set; }

		List<string> AssetIdsList = new List<string>();

		/// <summary>
		/// Appends to AssetIdsList, then re-joins the whole list with commas on every call, so
		/// AssetIds reflects every id added so far.
		/// </summary>
		public void AddAssetIds(params long [] assetIds)
		{
			AddParamsToList(ref AssetIdsList, assetIds);
			AssetIds = String.Join(",", AssetIdsList.ToArray());
		}
	}
}
