/*
 * Fills a mystery box info panel: Awake sets the title from game text, then setContent reads
 * value.MysteryBoxLink.URL from JSON and starts a download of that image onto the panel's texture.
 */
using UnityEngine;
using System.Collections;


public class MysteryInfoController : MonoBehaviour
{

    private Game game;

    private GameObject rewardsContent;

    // Use this for initialization
    void Awake()
    {

        game = GameObject.Find("Game").GetComponent<Game>();			//find Game object and call the script
        rewardsContent = GameObject.Find("rewardsContent");     //find the rewardsContent object
        GameObject.Find("mysteryInfoTitle").GetComponent<UILabel>().text = game.getGameData().getTextByRefId("inGameText181");

    }

    //function to set the content
    public void setContent(string JSONString)
    {

        WyrmTale.JSON json = new WyrmTale.JSON();
        json.serialized = JSONString;
        WyrmTale.JSON value = json.ToJSON("value");
        WyrmTale.JSON mysBoxLink = value.ToJSON("MysteryBoxLink");
        // Started by name, so StopCoroutine("loadImage") can stop it.
        StartCoroutine("loadImage", mysBoxLink.ToString("URL"));


    }

    IEnumerator loadImage(string url)
    {

        WWW www = new WWW(url);

        // Waits here until the download finishes or fails.
        yield return www;

        CommonAPI.debug("***bytes:" + www.bytes);
        CommonAPI.debug("***error:" + www.error);

        if (www.error == null)
        {
            // LoadImage resizes the texture to the decoded image, so 960x640 is only a starting
            // size.
            Texture2D photo = new Texture2D(960, 640, TextureFormat.RGB24, false);
            photo.LoadImage(www.bytes);

            //set the images 
            if (GameObject.Find("mysteryInfoContent") != null)
            {
                GameObject.Find("mysteryInfoContent").GetComponent<UITexture>().mainTexture = photo;
                // A white tint shows the texture's own colours.
                GameObject.Find("mysteryInfoContent").GetComponent<UITexture>().color = Color.white;
            }
        }
    }
}
