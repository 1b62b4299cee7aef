using UnityEngine;
using Valtelor;

/// <summary>The menu showing one reward; the rewards list hands it the offer to show.</summary>
public class RewardsDetailMenu : MonoBehaviour
{
    public static OfferData offer;
}
