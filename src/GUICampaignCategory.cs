/*
 * Shows one category button with its localized title and image, asks MenuManager to display the
 * category when clicked, and highlights itself while it is the menu's selected category. The image
 * comes from the memory cache, then the network, then a PNG saved under "categories". Init starts
 * loading only when asked to; otherwise loading waits for OnEnable, and it is skipped whenever a
 * sprite is already set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GUICampaignCategory : MonoBehaviour
{
    public LocalizedText text;
    public Image image;
    public Image imageSelected;
    public MenuManager menuManager;

    private CampaignCategory category;

    public void Init(CampaignCategory category, bool loadImages)
    {
        this.category = category;
        // A download still running for the previous category would show its image under this one.
        StopAllCoroutines();
        this.text.SetLocalizedTexts(category.title);
        this.image.sprite = null;
        if (loadImages)
        {
            StartLoadingImages();
        }
        SetSelected();
    }

    public void OnClick()
    {
        this.menuManager.DisplayCategory(this.category);
    }

    private void StartLoadingImages()
    {
        // A set sprite means the image has already been loaded; Init clears the sprite so that a
        // reused button fetches its new image.
        if (this.image.sprite == null)
        {
            StartCoroutine(LoadImages());
        }
    }

    public void SetSelected()
    {
        // The button for the downloaded-campaigns list never has Init called, so its category
        // stays null and it is highlighted when the menu's selectedCategory is null.
        this.imageSelected.gameObject.SetActive(this.menuManager.selectedCategory == this.category);
    }

    private IEnumerator LoadImages()
    {
        Texture2D texture = (Texture2D)CacheManager.GetCachedItem(this.category.image);
        
        if (texture == null)
        {
            using (WWW www = new WWW(this.category.image))
            {
                yield return www;
                texture = string.IsNullOrEmpty(www.error) ? www.texture : null;
            }
        }
        // A null texture here means both the cache and the download failed.
        bool offline = texture == null;
        
        if (offline)
        {
            byte[] imageData = CacheManager.GetCachedItemFromFile("categories", System.IO.Path.GetFileName(this.category.image));

            texture = new Texture2D(1, 1);
            texture.LoadImage(imageData); //..this will auto-resize the texture dimensions.
        }
        else
        {
            // Cached and downloaded textures alike are stored again in memory and as a PNG on
            // disk.
            CacheManager.SaveItemToCache(this.category.image, texture);
            CacheManager.SaveCachedItemToFile(System.IO.Path.GetFileName(this.category.image), "categories", texture.EncodeToPNG());
        }

        texture.wrapMode = TextureWrapMode.Clamp;
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        this.image.sprite = sprite;
        // Resizes the Image to the texture's pixel dimensions.
        this.image.SetNativeSize();
    }

    /// <summary>
    /// Becoming active also triggers loading; this is how images get loaded when Init was told not
    /// to load them.
    /// </summary>
    private void OnEnable()
    {
        StartLoadingImages();
    }
}
