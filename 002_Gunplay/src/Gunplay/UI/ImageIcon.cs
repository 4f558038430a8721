/*
 * Base for icons whose sprite is loaded from Resources by index. Subclasses supply the folder and
 * file name, and SetIndex joins them, loads the sprite, assigns it to the Image on this object and
 * activates it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Gunplay.UI
{
    public abstract class ImageIcon : MonoBehaviour
    {
        private Image image;


        protected abstract string GetPathName();


        protected abstract string GetImageName(int pIndex);


        public void SetIndex(int pIndex)
        {
            string imageName = GetImageName(pIndex);
            string pathName = GetPathName();
            Sprite sprite = Resources.Load<Sprite>(pathName + imageName);
            FindImageComponentIfNeeded();
            image.sprite = sprite;
            image.gameObject.SetActive(true);
        }


        public void SetBannerIndex(int pIndex)
        {
            // Indexes are zero-based but file numbers start at 1 with two digits, so index 0 loads
            // "Image/Banner/UI_Banner01".
            string imageName = "UI_Banner" + (pIndex + 1).ToString("D2");
            string pathName = "Image/Banner/";
            Sprite sprite = Resources.Load<Sprite>(pathName + imageName);
            FindImageComponentIfNeeded();
            image.sprite = sprite;
            image.gameObject.SetActive(true);
        }


        private void FindImageComponentIfNeeded()
        {
            // The Image component is looked up on first use and cached.
            if (image == null)
            {
                image = GetComponent<Image>();
            }
        }
    }
}
