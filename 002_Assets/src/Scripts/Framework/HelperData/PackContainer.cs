/*
 * Unity asset that holds default game packs in a list plus a string-keyed table. Unity serializes
 * the list with the asset but not the Dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using Valtelor;

public class PackContainer : ScriptableObject {
	public List<DefaultGamePack> packList = new List<DefaultGamePack>();

	public Dictionary<string, DefaultGamePack> packTable = new Dictionary<string, DefaultGamePack>();

	public PackContainer ()
	{
	}
}
