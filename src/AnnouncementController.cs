/*
 * Shows a sequence of announcement images one at a time, from a link list parsed out of a JSON
 * payload. showWebview sets the close label, decides whether the open-link button appears, and
 * starts loadImage to fetch the picture for the current index. closeWebview advances that shared
 * index and reports whether another entry remains, so a caller can call showWebview again with no
 * argument to show the next one. openURL opens the current entry's redirect path.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using WyrmTale;

public class AnnouncementController : MonoBehaviour
{
    /// <summary>
    /// Position in webLinkList that every method reads. Parsing a new list does not reset it, so
    /// display continues from the current position.
    /// </summary>
    private int currentWebviewURLIndex;
    private JSON[] webLinkList;
    private GameObject webviewOpenURLButton;
    private GameObject webviewContent;
    private GameObject webviewCloseButton;

    void Awake()
    {
        currentWebviewURLIndex = 0;
        webviewOpenURLButton = null;
        webviewContent = null;
        webviewCloseButton = null;
    }

    /// <summary>
    /// Looks the three objects up by name only while any of them is unset, so repeated calls reuse
    /// the cached references.
    /// </summary>
    private void setReference()
    {
        if (webviewOpenURLButton == null || webviewContent == null || webviewCloseButton == null)
        {
            webviewOpenURLButton = GameObject.Find("webviewOpenURLButton");
            webviewContent = GameObject.Find("webviewContent");
            webviewCloseButton = GameObject.Find("webviewCloseButton");
        }
    }

    public void showWebview(string JSONstring = null)
    {
        setReference();

        // A null argument keeps the previously parsed list, which is how later entries are shown
        // after closeWebview.
        if(JSONstring != null)
        {
            JSON JSONparser = new JSON();
            JSONparser.serialized = JSONstring;
            JSON JSONValue = JSONparser.ToJSON("value");
            webLinkList = JSONValue.ToArray<JSON>("webLinkList");
        }

        // Equivalent to index < Length, so an empty or absent list shows nothing and starts no
        // download.
        if (webLinkList != null && currentWebviewURLIndex <= webLinkList.Length - 1)
        {
            webviewCloseButton.GetComponentInChildren<UILabel>().text = GameObject.Find("Game").GetComponent<Game>().getGameData().getTextByRefId("inGameTextArea03");
            // The open button is shown only when the entry has a non-empty redirectPath; a missing
            // key and an empty value both hide it.
            if (webLinkList[currentWebviewURLIndex].fields.ContainsKey("redirectPath"))
            {
                if (webLinkList[currentWebviewURLIndex].ToString("redirectPath") != String.Empty)
                {
                    webviewOpenURLButton.SetActive(true);
                    if (Constants.LANGUAGE == LanguageType.kLanguageTypeEnglish || Constants.LANGUAGE == LanguageType.kLanguageTypeBahasa)
                    {
                        webviewOpenURLButton.GetComponentInChildren<UILabel>().text = webLinkList[currentWebviewURLIndex].ToString("buttonText").ToUpper();
                    }
                    else
                    {
                        webviewOpenURLButton.GetComponentInChildren<UILabel>().text = webLinkList[currentWebviewURLIndex].ToString("buttonText");
                    }
                }
                else
                {
                    webviewOpenURLButton.SetActive(false);
                }
            }
            else
            {
                webviewOpenURLButton.SetActive(false);
            }
            StartCoroutine(loadImage());

        }
    }

    /// <summary>
    /// Example with three links: index 0 becomes 1 and returns true, 1 becomes 2 and returns true,
    /// and at 2 it returns false without moving.
    /// </summary>
    public bool closeWebview()
    {
        if (webLinkList != null && currentWebviewURLIndex < webLinkList.Length-1)
        {
            currentWebviewURLIndex++;
            return true;
        }
        return false;
    }

    public void openURL()
    {
        Application.OpenURL(webLinkList[currentWebviewURLIndex].ToString("redirectPath"));
    }

    private IEnumerator loadImage()
    {
        WWW www = new WWW(webLinkList[currentWebviewURLIndex].ToString("URL"));

        yield return www;

        CommonAPI.debug("***bytes:" + www.bytes);
        CommonAPI.debug("***error:" + www.error);

        if (www.error == null)
        {
            // LoadImage replaces the 800x400 size with the downloaded image's own dimensions; on a
            // download error the existing texture is left in place.
            Texture2D photo = new Texture2D(800, 400, TextureFormat.RGB24, false);
            photo.LoadImage(www.bytes);

            if (GameObject.Find("webviewContent") != null)
            {
                GameObject.Find("webviewContent").GetComponent<UITexture>().mainTexture = photo;
            }

        }
    }
}
