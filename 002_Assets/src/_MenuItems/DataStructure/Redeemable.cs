/*
 * A serializable record of one redeemable item: integer id and price, icon, text fields, and an
 * active flag.
 */
using UnityEngine;
using System;

[Serializable]
public class Redeemable
{
	public	int	objectId = 0;
	public	int	price = 0;
	public	string	iconURL;
	public	Texture2D	displayIcon = null;
	public	string	title = string.Empty;
	public	string	description = string.Empty;
	public	string	identifier = string.Empty;
		
	public	bool	active = true;
}
