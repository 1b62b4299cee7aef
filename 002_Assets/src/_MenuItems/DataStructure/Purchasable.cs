/*
 * A serializable record of one purchasable item: its store identifier, text, price strings, icon
 * URL and texture, an integer value, and an active flag that starts true.
 */
using UnityEngine;
using System;

[Serializable]
public class Purchasable
{
	public	string	title = string.Empty;
	public	string	productIdentifier = string.Empty;
	public	string	description = string.Empty;
	public	string	price = string.Empty;
	public	string	type = string.Empty;
	public	string	currencySymbol = string.Empty;
	public	string	formattedPrice = string.Empty;
	public	string	iconURL;
	public	Texture2D	displayIcon = null;

	public	int	value = 0;

	public	bool	active = true;
}
