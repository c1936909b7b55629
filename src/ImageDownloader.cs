/*
 * Downloads one image from the url field at Awake and sets it as the sprite of the Image on
 * myImageGO; if the request reports an error, the current sprite stays.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ImageDownloader : MonoBehaviour
{
    public GameObject myImageGO;
    public string url = "http://www.somewebsite.com/images/someImage.jpg";

    void Awake()
    {
        StartCoroutine(LoadImage(url));
    }

    IEnumerator LoadImage(string loadedURL)
    {
        WWW www = new WWW(loadedURL);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            yield break;
        }

        Texture2D temp = www.texture;

        Sprite sprite = Sprite.Create(temp, new Rect(0, 0, temp.width, temp.height), new Vector2(0.5f, 0.5f));

        myImageGO.GetComponent<Image>().sprite = sprite;
    }
}
