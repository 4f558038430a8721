/*
 * Button that is clickable only where its sprite is fully opaque: the raycast filter maps the
 * pointer into the sprite's texture region and tests that pixel's alpha. The sprite is cached in
 * Start, so later sprite swaps are not seen.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(Image))]
public class NonRectButton : Button, ICanvasRaycastFilter
{
    private Sprite _sprite;

    protected override void Start()
    {
        _sprite = GetComponent<Image>().sprite;
    }

    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        RectTransform rect = (RectTransform)transform;
        Vector2 point;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform, sp, eventCamera, out point );
        // Normalises the pointer within the rect: with pivot 0.5 the centre gives (0.5, 0.5),
        // which on a sprite region at x 64 with width 128 picks pixel column 128.
        Vector2 lp = new Vector2((point.x + rect.pivot.x * rect.rect.width) / rect.rect.width, (point.y + rect.pivot.y * rect.rect.height) / rect.rect.height);
        Rect spriteRect = _sprite.textureRect;
        int ax = Mathf.FloorToInt(spriteRect.x + spriteRect.width * lp.x);
        int ay = Mathf.FloorToInt(spriteRect.y + spriteRect.height * lp.y);
        try
        {
            Color color = _sprite.texture.GetPixel(ax, ay);
            return color.a == 1f;
        }
        catch (UnityException exception)
        {
            Debug.LogError(exception + ": Mask texture not readable, set your sprite to Texture Type 'Advanced' and check 'Read/Write Enabled'");
            Destroy(this);
            return false;
        }
    }
}
