using UnityEngine;
using Valtelor;

/// <summary>The menu showing one reward; the rewards list hands it the offer to show, in the OwnerPreviewLayout beside it.</summary>
[RequireComponent(typeof(OwnerPreviewLayout))]
public class RewardsDetailMenu : MonoBehaviour
{
    public static OfferData offer;

    void OnEnable()
    {
        OwnerPreviewLayout preview = GetComponent<OwnerPreviewLayout>();
        preview.title.layoutTitle = offer.title;
        preview.description.layoutTitle = offer.reward.subTitle + "\n" + offer.reward.details;
        preview.ownerPic.layoutImage = MenuManager.Instance.caches.GetAsset("RewardImages", offer.image).GetImage();
    }
}
