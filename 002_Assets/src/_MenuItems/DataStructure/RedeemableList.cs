/*
 * Unity asset that holds a list of purchase item data, shaped like ProductList.
 */
using UnityEngine;
using System.Collections.Generic;

public class RedeemableList : ScriptableObject
{	
    public List<PurchaseItemData> products = new List<PurchaseItemData>();
}
