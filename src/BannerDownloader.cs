/*
 * Downloads a banner image at startup, picking the URL by device language, and sets it as the
 * sprite of the Image on myImageGO.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BannerDownloader : MonoBehaviour
{
    public string[] urls;
    public GameObject myImageGO;

    void Awake()
    {
        // Turkish systems load urls[1] and all others load urls[0], so the array must hold two
        // URLs for Turkish devices and at least one otherwise.
        if (Application.systemLanguage.ToString() == "Turkish")
        {
            StartCoroutine(LoadImage(urls[1]));
        }
        else
        {
            StartCoroutine(LoadImage(urls[0]));
        }

    }

    IEnumerator LoadImage(string loadedURL)
    {
        WWW www = new WWW(loadedURL);
        yield return www;

        // A failed download leaves the banner as it is.
        if (!string.IsNullOrEmpty(www.error))
        {
            yield break;
        }

        Texture2D temp = www.texture;

        // The sprite covers the whole texture, with its pivot at the center.
        Sprite sprite = Sprite.Create(temp, new Rect(0, 0, temp.width, temp.height), new Vector2(0.5f, 0.5f));

        myImageGO.GetComponent<Image>().sprite = sprite;
    }




}
