/*
 * Switches a close-up camera and its UI raycaster on and off together, and passes the same on/off
 * value to VELRALIX_Player.ii.UseCloseUpCamera. Flip mirrors the close-up text for a left-facing
 * view by setting its x scale to -1 and moving it left by its own width. Facing right undoes both.
 */
using UnityEngine;
using UnityEngine.UI;

public class VELRALIX_CloseUpCam : MonoBehaviour
{
    public Camera cam;
    public Text closeUpText;
    TextAnchor initialAlignment;
    GraphicRaycaster rayCaster;

    public void Awake()
    {
        // The text's own alignment, restored when the camera flips back to the right.
        initialAlignment = closeUpText.alignment;
        rayCaster = GetComponentInChildren<GraphicRaycaster>();
    }

    public void Show()
    {
        // With the raycaster enabled only while the camera is, the close-up UI receives clicks
        // only while it is shown.
        rayCaster.enabled = true;
        cam.enabled = true;
        VELRALIX_Player.ii.UseCloseUpCamera(true);
    }

    public void Hide()
    {
        rayCaster.enabled = false;
        cam.enabled = false;
        VELRALIX_Player.ii.UseCloseUpCamera(false);
    }

    public void Flip(bool facingRight)
    {
        // Each call shifts the text by one width, so calls must alternate between facing left and
        // facing right. For a 200-wide text at x 0, facing left moves it to -200 and facing right
        // brings it back to 0, but two left flips in a row leave it at -400.
        if (facingRight == false)
        {
            closeUpText.alignment = TextAnchor.MiddleRight;
            // A negative x scale mirrors the text horizontally.
            closeUpText.rectTransform.localScale = new Vector3(-1, 1, 1);
            Vector3 TextPosition = closeUpText.rectTransform.anchoredPosition;
            TextPosition.x -= closeUpText.rectTransform.rect.width;
            closeUpText.rectTransform.anchoredPosition = TextPosition;
        }
        else
        {
            closeUpText.alignment = TextAnchor.MiddleLeft;
            // Overwrites the MiddleLeft set just before with the alignment the text had at Awake.
            closeUpText.alignment = initialAlignment;
            Vector3 TextPosition = closeUpText.rectTransform.anchoredPosition;
            TextPosition.x += closeUpText.rectTransform.rect.width;
            closeUpText.rectTransform.anchoredPosition = TextPosition;
            closeUpText.rectTransform.localScale = new Vector3(1, 1, 1);
        }
    }
}
