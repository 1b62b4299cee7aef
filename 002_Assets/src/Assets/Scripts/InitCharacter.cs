/*
 * Dresses the Head, Body and Feet child objects in textures chosen by the current profile's saved
 * picks. Start reads the account id and checks that each saved pick is an unlocked character. Any
 * pick that is not unlocked is rewritten in PlayerPrefs, and TextureManager then reloads its
 * parts. Start then applies the textures. Update re-reads PlayerPrefs and re-applies all three
 * every frame, so a pick changed at runtime shows on the next frame.
 */
using UnityEngine;
using System;

public class InitCharacter : MonoBehaviour
{
    private int accountId;

    // Use this for initialization
    void Start()
    {
        accountId = MenuManager.Instance.profiles.currentProfile.accountId;
        ValidateParts();
        SetHeadTexture();
        SetBodyTexture();
        SetFeetTexture();
    }

    // Update is called once per frame
    void Update()
    {
        SetHeadTexture();
        SetBodyTexture();
        SetFeetTexture();
    }

    private void SetHeadTexture()
    {

        int head = GetCurrentValue(accountId, "CurrentHead");
        GameObject headBundi = gameObject.transform.FindChild("Head").gameObject;
        headBundi.renderer.material.mainTexture = TextureManager.Instance.recoveryHead[head];
        // A scale of (-1, -1) flips the texture on both axes.
        headBundi.renderer.material.mainTextureScale = new Vector2(-1f, -1f);
    }

    private void SetBodyTexture()
    {
        int body = GetCurrentValue(accountId, "CurrentBody");
        GameObject bodyBundi = gameObject.transform.FindChild("Body").gameObject;
        bodyBundi.renderer.material.mainTexture = TextureManager.Instance.recoveryBody[body];
        bodyBundi.renderer.material.mainTextureScale = new Vector2(-1f, -1f);
    }

    private void SetFeetTexture()
    {
        int feet = GetCurrentValue(accountId, "CurrentFoot");
        GameObject bodyBundi = gameObject.transform.FindChild("Feet").gameObject;
        bodyBundi.renderer.material.mainTexture = TextureManager.Instance.recoveryFeet[feet];
        bodyBundi.renderer.material.mainTextureScale = new Vector2(-1f, -1f);
    }

    private int GetCurrentValue(int accountId, string name)
    {
        int bodyValue = 0;
        ZalvaZo.Character converter = ZalvaZo.Character.Bundi;
        // The key is the part name plus the account id, so "CurrentHead" with id 7 reads
        // "CurrentHead7". A missing key yields Martia, which maps to index 3.
        string nameValue = PlayerPrefs.GetString(name + accountId, ZalvaZo.Character.Martia.ToString());

        try
        {
            converter = (ZalvaZo.Character)System.Enum.Parse(typeof(ZalvaZo.Character), nameValue);
        }
        catch (ArgumentException)
        {
            // A stored name that fails to parse leaves converter at Bundi, so the index falls back
            // to 0.
            Debug.Log(nameValue + " is not a member of the Body enumeration.");
        }

        // Maps the character to its slot in TextureManager's recovery arrays. Any other enum value
        // leaves the index at 0.
        switch (converter)
        {
            case ZalvaZo.Character.Bundi:
                bodyValue = 0;
                break;
            case ZalvaZo.Character.Deevah:
                bodyValue = 1;
                break;
            case ZalvaZo.Character.Djane:
                bodyValue = 2;
                break;
            case ZalvaZo.Character.Martia:
                bodyValue = 3;
                break;
            case ZalvaZo.Character.Meana:
                bodyValue = 4;
                break;
        }

        return bodyValue;
    }

    private bool CheckPart(string name)
    {
        bool isPartBad = false;
        string part = PlayerPrefs.GetString(name + accountId, ZalvaZo.Character.Martia.ToString());
        // A pick that is not unlocked is replaced by the first unlocked character. If there is
        // none, the pref stays as it was, but the part is still reported bad.
        if (!UnlockCharacter.IsCharacterUnlocked(part))
        {
            isPartBad = true;
            part = UnlockCharacter.GetFirstUnlockedCharacter();
            if (!string.IsNullOrEmpty(part))
            {
                PlayerPrefs.SetString(name + accountId, part);
            }
        }

        return isPartBad;
    }

    private void ValidateParts()
    {
        bool isBad = false;
        // Non-short-circuit |= runs every check, so each bad part is rewritten, not only the first
        // one found.
        isBad |= CheckPart("CurrentHead");
        isBad |= CheckPart("CurrentBody");
        isBad |= CheckPart("CurrentFoot");

        if (isBad)
        {
            TextureManager.Instance.LoadActiveParts();
        }
    }
}
