/*
 * Posts a block or unblock of another account to a fixed 1.1 block endpoint. The account id, and
 * optionally the block flag, come in through the constructors; Initialize() only sets the endpoint
 * and the POST flags.
 */
using Valtelor;

using System;
using UnityEngine;

namespace Valtelor
{
 public class BlockAccountRequest : APIRequest 
 {

		/// <summary>
		/// The parameterless form uses account id 0.
		/// </summary>
		public BlockAccountRequest() : this(0L) { }

		/// <summary>
		/// Leaves BlockFlagValue unassigned; only the two-argument constructor sets it.
		/// </summary>
		public BlockAccountRequest(long accountId) : base(RequestType.None)
		{
			AccountIdBeingBlocked = accountId;
		}

		public BlockAccountRequest ( long accountId, bool block ) : base(RequestType.None)
		{
			AccountIdBeingBlocked = accountId;
			BlockFlagValue = block;
		}

		public override void Initialize()
		{
			base.Initialize();

			// The version is written into the path rather than taken from APIRequest.API_VERSION.
			API = "/api/1.1/block/account";
			RequiresValidIdentifier = true;

			IsPost = true;
		}

		
				
		[Required]
                [FieldData("accountIdBeingBlocked")]
                public Int64 AccountIdBeingBlocked { get; set; }

								
		[DefaultValue((Boolean)true), Required]
                [FieldData("blockFlagValue")]
                public Boolean BlockFlagValue { get; set; }

								
		[DefaultValue((Boolean) false)]
                [FieldData("removeFromGroupsIfBlocked"), Required]
                public bool RemoveFromGroupsIfBlocked { get; set; }
	}
}
