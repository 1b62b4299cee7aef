/*
 * Unity asset that holds an editable list of purchase item data.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProductList : ScriptableObject
{	
    public List<PurchaseItemData> products = new List<PurchaseItemData>();
}
