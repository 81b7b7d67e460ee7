using UnityEngine;
using UnityEngine.UI;

public class VELRALIX_CloseUpCam : MonoBehaviour
{
    public Camera cam;
    public Text closeUpText;
    Text initialText;
    GraphicRaycaster rayCaster;

    public void Awake()
    {
        // This keeps a reference to the same Text component, not a copy, so initialText.alignment
        // always matches closeUpText.
        initialText = closeUpText;
        // The raycaster is toggled together with the camera so the close-up UI takes clicks only
        // while shown.
        rayCaster = GetComponentInChildren<GraphicRaycaster>();
    }

    public void Show()
    {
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
        if (facingRight == false)
        {
            closeUpText.alignment = TextAnchor.MiddleRight;
            // Mirrors the text horizontally and moves it left by its own width to keep it in the
            // same place on screen.
            closeUpText.rectTransform.localScale = new Vector3(-1, 1, 1);
            Vector3 TextPosition = closeUpText.rectTransform.anchoredPosition;
            // Calling Flip twice with the same value shifts the text twice, so calls must
            // alternate between facing left and right.
            TextPosition.x -= closeUpText.rectTransform.rect.width;
            closeUpText.rectTransform.anchoredPosition = TextPosition;
        }
        else
        {
            closeUpText.alignment = TextAnchor.MiddleLeft;
            // Overwrites the MiddleLeft set just before with closeUpText's current alignment,
            // since initialText is the same object.
            closeUpText.alignment = initialText.alignment;
            Vector3 TextPosition = closeUpText.rectTransform.anchoredPosition;
            TextPosition.x += closeUpText.rectTransform.rect.width;
            closeUpText.rectTransform.anchoredPosition = TextPosition;
            closeUpText.rectTransform.localScale = new Vector3(1, 1, 1);
        }
    }
}
