/*
 * Drives one campaign tile. Init fills the texts and starts a coroutine that loads the customer
 * logo and then the campaign images. Each image is looked up in the memory cache first, then
 * downloaded, and then, if still missing, read from a PNG copy on disk. OnPointerDown records the
 * press, and Update turns a press held for over one second, without moving far, into a long press
 * that shows the delete prompt. OnClick ignores the click that ends a long press and otherwise
 * opens the campaign.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class GUICampaign : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    public Image customerLogo;
    public Image image;
    public LocalizedText textTitle;
    public Text textCustomer;
    public GameObject deleteMessage;

    /// <summary>
    /// Time.time when the current press began, or 0 when no press is being tracked; Update and
    /// OnPointerUp reset it to 0.
    /// </summary>
    private float timeDown;
    private Campaign campaign;
    private bool wasLongPress;
    private Vector3 posDown;

    public void Init(Campaign campaign)
    {
        this.campaign = campaign;

        textTitle.SetLocalizedTexts(campaign.title);
        textCustomer.text = campaign.customer.title;

        deleteMessage.SetActive(false);

        StartCoroutine(LoadImages());
    }

    private void Update()
    {
        if (timeDown > 0f)
        {
            // Moving more than a tenth of the screen width cancels the press, for example more
            // than 108 px on a 1080-pixel-wide screen; the cast to Vector2 drops depth.
            if (((Vector2)(Input.mousePosition - posDown)).magnitude > Screen.width / 10f)
            {
                timeDown = 0f;
            }
        }

        // The press was held for more than one second. Setting the flag stops the click that
        // follows from opening the campaign, and clearing timeDown makes this fire only once per
        // press.
        if (timeDown > 0f && Time.time - timeDown > 1f)
        {
            wasLongPress = true;
            timeDown = 0f;

            ShowDeleteMessage(true);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        timeDown = Time.time;
        posDown = Input.mousePosition;
        wasLongPress = false;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // A release ends the press, so only a press still held after one second is a long press.
        timeDown = 0f;
    }

    public void ShowDeleteMessage(bool show)
    {
        if (show)
        {
            // A request to show the prompt becomes a hide when the campaign isn't downloaded, so
            // only downloaded campaigns can offer deletion.
            show = CampaignManager.instance.IsCampaignDownloaded(campaign);
        }
        deleteMessage.SetActive(show);
    }

    public void Delete()
    {
        ShowDeleteMessage(false);

        CampaignManager.instance.RemoveCampaignFromCache(campaign);
    }

    public void OnClick()
    {
        // wasLongPress is cleared on each pointer down, so only the click that ends a long press
        // is skipped.
        if (!wasLongPress)
        {
            // Marker campaigns switch to the "vuforia" scene; all other types are started by
            // CampaignManager and replace the current scene.
            if (campaign.type == "marker")
            {
                SceneManager.LoadScene("vuforia");
            }
            else
            {
                CampaignManager.instance.StartCampaignScene(campaign, LoadSceneMode.Single);
            }
        }
    }

    private IEnumerator LoadImages()
    {
        // Memory cache first; on a miss the image is downloaded, and a download error leaves
        // texture null.
        Texture2D texture = (Texture2D)CacheManager.GetCachedItem(campaign.customer.image);
        bool offline = texture == null;

        if (offline)
        {
            using (WWW www = new WWW(campaign.customer.image))
            {
                yield return www;
                texture = string.IsNullOrEmpty(www.error) ? www.texture : null;
            }
        }

        // Still null means neither the cache nor the network supplied the image, so the saved PNG
        // under "customers", named by the URL's file name, is used instead.
        offline = texture == null;
        if (offline)
        {
            byte[] imageData = CacheManager.GetCachedItemFromFile("customers", System.IO.Path.GetFileName(campaign.customer.image));

            texture = new Texture2D(1, 1);
            texture.LoadImage(imageData); //..this will auto-resize the texture dimensions.
        }
        else
        {
            // This runs for cached textures as well as fresh downloads, rewriting both the memory
            // entry and the PNG file on disk.
            CacheManager.SaveItemToCache(campaign.customer.image, texture);
            CacheManager.SaveCachedItemToFile(System.IO.Path.GetFileName(campaign.customer.image), "customers", texture.EncodeToPNG());
        }

        texture.wrapMode = TextureWrapMode.Clamp;
        // The sprite covers the whole texture with a centred pivot.
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        customerLogo.sprite = sprite;

        // Every campaign image follows the same cache, network and disk order, but all are
        // assigned to the same Image, so the last one in the list stays on screen.
        foreach (string imageUrl in campaign.images)
        {
            texture = (Texture2D)CacheManager.GetCachedItem(imageUrl);
            offline = texture == null;

            if (offline)
            {
                using (WWW www = new WWW(imageUrl))
                {
                    yield return www;
                    texture = string.IsNullOrEmpty(www.error) ? www.texture : null;
                }
            }

            offline = texture == null;
            if (offline)
            {
                byte[] imageData = CacheManager.GetCachedItemFromFile("campaigns", System.IO.Path.GetFileName(imageUrl));

                texture = new Texture2D(1, 1);
                texture.LoadImage(imageData); //..this will auto-resize the texture dimensions.
            }
            else
            {
                CacheManager.SaveItemToCache(imageUrl, texture);
                CacheManager.SaveCachedItemToFile(System.IO.Path.GetFileName(imageUrl), "campaigns", texture.EncodeToPNG());
            }

            texture.wrapMode = TextureWrapMode.Clamp;
            sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            image.sprite = sprite;
        }
    }
}
