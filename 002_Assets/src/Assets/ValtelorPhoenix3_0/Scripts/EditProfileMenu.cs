/*
 * Lets the signed-in user change their display name and profile picture. OnEnable takes the
 * current profile info and clears any pending edit. Each OnGUI pass draws banner, container and
 * background windows, downloads the current picture once and lets the user pick a replacement from
 * the device. Save runs performEditProfile, which first uploads a picked image through
 * PublishVisualAsset and is called again from that request's end handler to send the edit with the
 * resulting asset id and any new name. A successful edit updates the profile store and this menu's
 * copy of the profile info.
 */
using UnityEngine;
using System;
using Valtelor;
using System.Collections;

public class EditProfileMenu : MonoBehaviour {

	//GUI STYLES
	private GUIStyle navButtonStyle;
	private GUIStyle middleCenterTextStyle;
	private GUIStyle middleLeftTextStyle;

    //SIZING/POSITIONING
    public ARRect windowRect;
    public ARRect bannerRect;
    public Vector2 backButtonPosition;
    public Vector2 settingsButtonPosition;
    public ARRect navButtonARRect;
    public ARRect containerRect;
    public ARRect nameEditTextRect;
    public Vector2 nameEditTextPosition;
    public ARRect nameTextRect;
    public Vector2 nameTextPosition;
    public ARRect submitRect;
    public ARRect doodleBorderARRect;
    public Vector2 changePictureBorderPosition;
    public Vector2 changeNameBorderPosition;
    public ARRect profilePictureARRect;
    public Vector2 profilePicturePosition;
    public ARRect pictureTextARRect;
    public Vector2 pictureTextPosition;
    public ARRect arrowARRect;
    public Vector2 arrowFriendsPosition;

    //TEMP TEXTURES
    public Texture2D profilePicture;
    public Texture2D profilePictureToUpload;
    public Texture2D placeholderProfilePicture;
    public Texture2D doodleBorder;
    public Texture2D arrow;
    
    /// <summary>
    /// Together with profileImageLoaded, limits the picture download to once per enable: this flag
    /// becomes true when the download starts and is reset only in OnEnable.
    /// </summary>
    private bool profileImageLoading;
    /// <summary>
    /// Starts true so the first ContainerWindow pass can start the download, and stays false while
    /// the download runs.
    /// </summary>
    private bool profileImageLoaded = true;

    //TEMP STRINGS
    private string newName = string.Empty;
    
    public bool allowImageUpload = true;

    private ProfileInfoData profileInfo;

    /// <summary>
    /// Asset id of the uploaded picture: 0 means nothing uploaded yet, a positive value comes from
    /// a successful upload, and -1 marks a failed one.
    /// </summary>
    private long assetId;
    /// <summary>
    /// PNG bytes of the picked picture waiting to be uploaded, or null.
    /// </summary>
    private byte[] assetToUpload;

    private void Awake()
    {
        // Starts disabled, so the menu runs only once something enables it.
        this.enabled = false;
    }

    void Start()
    {
    }

    void OnEnable()
    {
        // Reads the current profile each time the menu opens, so changes made elsewhere are picked
        // up.
        profileInfo = MenuManager.Instance.profiles.currentProfile.profileInfo;

        newName = string.Empty;
        assetId = 0;
        profilePictureToUpload = null;
        assetToUpload = null;
        profileImageLoaded = true;
        profileImageLoading = false;
        
        navButtonStyle = MenuManager.Instance.menuSkin.FindStyle("NavButton");
        middleCenterTextStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("SecondaryTextMedium"));
        middleLeftTextStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("SecondaryTextMedium"));
        middleLeftTextStyle.alignment = TextAnchor.MiddleLeft;
    }

    void Update()
    {
    }

    void OnGUI()
    {
        GUI.skin = MenuManager.Instance.menuSkin;

        GUI.Window(1, bannerRect.GetRectAR(), BannerWindow, "Edit Profile", GUI.skin.FindStyle("BannerWindow"));
        GUI.Window(2, containerRect.GetRectAR(), ContainerWindow, string.Empty, GUI.skin.FindStyle("ContainerWindow"));
        GUI.Window(1000, windowRect.GetRectAR(), BackgroundWindow, string.Empty, MenuManager.Instance.menuSkin.FindStyle("Background"));
    }

    void BackgroundWindow(int id)
    {
        GUI.depth--;
        GUI.BringWindowToBack(id);
    }

    void BannerWindow(int id)
    {
        GUI.depth--;
        if (GUI.Button(navButtonARRect.GetRectAR(backButtonPosition), "back", navButtonStyle))
        {
            DialogManager.Instance.HideDialog("LoadingDialog");
            MenuManager.Instance.onBack();
        }

        if (GUI.Button(navButtonARRect.GetRectAR(settingsButtonPosition), "save", navButtonStyle))
        {
            DialogManager.Instance.HideDialog("LoadingDialog");
            performEditProfile();
        }
    }

    void ContainerWindow(int id)
    {
        GUI.depth--;

        if(allowImageUpload)
        {
		    GUI.DrawTexture(doodleBorderARRect.GetRectAR(changePictureBorderPosition), doodleBorder);
		    
		    // Starts the download only when a picture URL exists, no download has run this enable,
		    // and the device reports some network reachability.
		    if(profileImageLoaded && !(profileInfo.getProfileImage().Equals(string.Empty)) && !profileImageLoading && HasInternetConnection)
		    {
                Debug.Log(profileInfo.getProfileImage());
                
			    WWW www = new WWW(profileInfo.getProfileImage());
			    profileImageLoading = true;
			    profileImageLoaded = false;
			    StartCoroutine(PerformLoadImage(www));
		    }
		    drawProfileImage();
		    if(GUI.Button(doodleBorderARRect.GetRectAR(changePictureBorderPosition), string.Empty, GUIStyle.none))
		    {
                EtceteraContainer.Instance.GetPhotoFromDevice(512, 512, 0.5f, "profilePictureReplacement", delegate(string imagePath, Texture2D texture) {

                    WWW www = new WWW("file://"+imagePath);
                    StartCoroutine(PerformLoadImageFromDisk(www));
                },
                delegate() {
                    profilePictureToUpload = null;
                }
               );
		    }
		    GUI.Label(pictureTextARRect.GetRectAR(pictureTextPosition), "change profile picture", middleCenterTextStyle);
            GUI.DrawTexture(arrowARRect.GetRectAR(arrowFriendsPosition), arrow);
        }

        GUI.DrawTexture(doodleBorderARRect.GetRectAR(changeNameBorderPosition), doodleBorder);
        // The hint shows only while no new name has been typed.
        if (newName.Equals(string.Empty))
		{
			GUI.Label(nameTextRect.GetRectAR(nameTextPosition), "(type to submit a new name)", middleCenterTextStyle);
		}
		
		newName = GUI.TextField(nameEditTextRect.GetRectAR(nameEditTextPosition), newName, middleLeftTextStyle);
    }

    /// <summary>
    /// Draws the picked replacement if there is one. Otherwise it draws the image the ProfileImages
    /// cache holds for the profile's image URL.
    /// </summary>
    public void drawProfileImage()
    {
        if (profilePictureToUpload != null)
        {
            GUI.DrawTexture(profilePictureARRect.GetRectAR(profilePicturePosition), profilePictureToUpload, ScaleMode.ScaleAndCrop);
        }
        else
        {
            ImageAsset test = MenuManager.Instance.caches.GetAsset("ProfileImages", profileInfo.getProfileImage());

            GUI.DrawTexture(profilePictureARRect.GetRectAR(profilePicturePosition), test.GetImage(), ScaleMode.ScaleAndCrop);
        }
    }

    /// <summary>
    /// Runs in up to two passes. With a picked image and no asset id, it only uploads. The upload's
    /// end handler then calls back here with assetId set to the new id, or -1 after a failure, so
    /// the second pass sends the edit. With no image and an empty name there is nothing to send. A
    /// -1 id passes both checks, so the edit is still sent, carrying only a typed name.
    /// </summary>
    public void performEditProfile()
    {
        if (assetId == 0 && assetToUpload != null)
        {    
            PublishVisualAsset(assetToUpload);
            return;
        }
        else if (assetId == 0 && string.IsNullOrEmpty(newName))
        {
            return;
        }

        ProfileEditRequest editProfileRequest = new ProfileEditRequest();
        if (!string.IsNullOrEmpty(newName))
        {
            editProfileRequest.Name = newName;
        }

        if (assetId > 0)
        {
            editProfileRequest.AssetId = assetId;
        }

        // ServerDown handles errors. The end handler clears the pending name, id and image bytes
        // whatever the outcome, so the next save starts clean.
        editProfileRequest.OnRequestCompletion += onEditProfileSuccess;
        editProfileRequest.OnRequestError += ServerDown;

        editProfileRequest.OnRequestBegin += (APIRequest obj) => {
            DialogManager.Instance.ShowLoading(obj);
        };

        editProfileRequest.OnRequestEnd += (APIRequest obj) => {
            newName = string.Empty;
            assetId = 0;
            assetToUpload = null;

            DialogManager.Instance.HideLoading(obj);
        };

        editProfileRequest.ExternalData = new APILoadingData(true, true, false, "Editing Profile...");
        ValtelorAPI.ProfileEdit(editProfileRequest);
    }

    private void onEditProfileSuccess(APIRequest request)
    {
        // Parses the raw JSON with LitJson. On a valid reply, the name-change analytic fires only
        // when the display name differs from the stored one. The stored profile is then replaced
        // using the account id saved in PlayerPrefs (0 if missing), and profileInfo is re-read
        // from it.
        ProfileInfo editProfileResponse = LitJson.JsonMapper.ToObject<ProfileInfo>(request.Response);

        if (editProfileResponse != null)
        {
            if (editProfileResponse.valid)
            {
                if (!MenuManager.Instance.profiles.currentProfile.profileInfo.display.Equals(editProfileResponse.display))
                {
                    ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Profile_Changed_Name);
                }

                MenuManager.Instance.profiles.UpdateProfile(new UserProfile(PlayerPrefs.GetInt("LoggedInAccountId", 0), editProfileResponse, null, null), true);
                profileInfo = MenuManager.Instance.profiles.currentProfile.profileInfo;
                DialogManager.Instance.ShowAlert("Success!");
            }
            else
            {
                ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Profile_Get_Failed);

                DialogManager.Instance.ShowTimedDialog(2.0f, "We're sorry but there was an issue editing your profile.", null);

                if (editProfileResponse.message.Length > 0)
                {
                    Debug.Log((editProfileResponse.message).ToString());
                }
            }
        }
    }

    void ServerDown(APIRequest request)
    {
        Debug.Log(request.Response);
        DialogManager.Instance.ShowAlert("Server Unavailable");
    }

    /// <summary>
    /// Waits frame by frame until the download finishes or errors, then loads it into a new RGB24
    /// texture without mipmaps, sized to the picture rect. It sets profileImageLoaded, while
    /// profileImageLoading stays true so ContainerWindow never restarts the download.
    /// </summary>
    IEnumerator PerformLoadImage(WWW www)
    {
        Debug.Log("LOAD IMAGE: " + www.url.ToString());
        while (!www.isDone && www.error == null)
        {
            yield return null;
        }

        profilePicture = new Texture2D((int)(profilePictureARRect.GetRectAR(profilePicturePosition).width),
                                    (int)(profilePictureARRect.GetRectAR(profilePicturePosition).height),
                                    TextureFormat.RGB24,
                                    false);
        www.LoadImageIntoTexture(profilePicture);
        profileImageLoaded = true;
    }
	
	/// <summary>
	/// Loads the picked file into profilePictureToUpload for the preview in drawProfileImage.
	/// Separately, it encodes the WWW's own texture to PNG, and those bytes are what
	/// performEditProfile uploads.
	/// </summary>
	IEnumerator PerformLoadImageFromDisk(WWW www)
	{
		while (!www.isDone && www.error == null)
		{
		    yield return null;
		}
	    
        profilePictureToUpload = new Texture2D((int)(profilePictureARRect.GetRectAR(profilePicturePosition).width),
                                    (int)(profilePictureARRect.GetRectAR(profilePicturePosition).height),
                                    TextureFormat.RGB24,
                                    false);
                                    
        www.LoadImageIntoTexture(profilePictureToUpload);

        assetToUpload = www.texture.EncodeToPNG();

        Debug.Log("IMAGE BYTES: " + assetToUpload);
	}

    /// <summary>
    /// Uploads the image, and through OnRequestEnd calls performEditProfile again whatever the
    /// outcome. The error, failure and invalid handlers set assetId to -1. A nonzero assetId is
    /// what stops performEditProfile from uploading again.
    /// </summary>
    public void PublishVisualAsset(byte[] imageData)
    {
        PublishMediaImageRequest newVisualRequest = new PublishMediaImageRequest();
        newVisualRequest.Image = imageData;

        newVisualRequest.OnRequestBegin += DialogManager.Instance.ShowLoading;

        newVisualRequest.OnRequestCompletion += PublishVisualAssetResponse;

        newVisualRequest.OnRequestError += delegate(APIRequest obj) {
            assetId = -1;
        };

        newVisualRequest.OnRequestEnd += delegate(APIRequest obj) {
            performEditProfile();
        };

        newVisualRequest.OnRequestFailed += delegate(APIRequest obj) {
            assetId = -1;
            DialogManager.Instance.ShowAlert("publishing error", "you are not connected to the internet");
        };

        newVisualRequest.OnRequestInvalid += delegate(APIRequest obj) {
            assetId = -1;
            DialogManager.Instance.ShowAlert("publishing error", "Couldn't get photo data.");
        };

        newVisualRequest.ExternalData = new APILoadingData(true, true, false, "Uploading image...");
        ValtelorAPI.PublishMediaImage(newVisualRequest);
    }

    /// <summary>
    /// A valid reply stores the new asset id and records the picture-change analytic. An invalid or
    /// unparsable reply hides the loading dialog, sets assetId to -1 and alerts the user.
    /// </summary>
    void PublishVisualAssetResponse(APIRequest request)
    {
        AddMediaToAlbumResponse addMediaToAlbumResponse = request.GetResponse<AddMediaToAlbumResponse>();

        if (addMediaToAlbumResponse != null)
        {
            if (addMediaToAlbumResponse.valid)
            {
                assetId = addMediaToAlbumResponse.assetId;
                ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Profile_Changed_Picture);
            }
            else
            {
                DialogManager.Instance.HideLoading(request);
                assetId = -1;
                DialogManager.Instance.ShowAlert("error uploading image", addMediaToAlbumResponse.message.ToString());
            }
        }
        else
        {
            DialogManager.Instance.HideLoading(request);
            assetId = -1;
            DialogManager.Instance.ShowAlert("publishing error", "the server response was not formatted correctly");
        }
    }

    /// <summary>
    /// True for any reachability other than NotReachable, that is, carrier data or a local network.
    /// </summary>
    public bool HasInternetConnection
    {
        get
        {
            return !(Application.internetReachability == NetworkReachability.NotReachable);
        }
    }
}
