/*
 * Fades the screen to black and back with a full-screen Image. Both coroutines change alpha by
 * fadeSpeed/100 per step. When a fade ends, FadedOut and FadedIn are left opposite each other, so
 * a call for a fade that has already finished returns at once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class VELRALIX_CameraEffects : MonoBehaviour
{
    public Image fadeImage;

    public bool FadedOut;
    public bool FadedIn;

    static VELRALIX_CameraEffects _ii = null;
    /// <summary>
    /// On first use the instance is found with FindObjectOfType and cached.
    /// </summary>
    public static VELRALIX_CameraEffects ii
    {
        get
        {
            if (_ii == null)
            {
                _ii = (VELRALIX_CameraEffects)FindObjectOfType(typeof(VELRALIX_CameraEffects));
            }
            return _ii;
        }
    }
    //////////////******************////FADE IN///OUT
    public IEnumerator IFadeOut(float fadeSpeed = 4)
    {
        if (FadedOut)
            yield break;

        fadeImage.enabled = true;
        fadeImage.color = new Color(0, 0, 0, 0);
        float alpha = 0;

        while (!FadedOut)
        {
            // With the default fadeSpeed of 4, alpha grows by 0.04 per step, so about 25 steps
            // reach 1, each waiting 0.004 seconds.
            alpha += fadeSpeed / 100;

            if (alpha > 1) alpha = 1;

            fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, alpha);

            // The clamp above makes the last step exactly 1, which passes this 0.99 check and ends
            // the loop.
            if (fadeImage.color.a >= 0.99f)
            {

                FadedOut = true;
                FadedIn = false;
            }

            yield return new WaitForSeconds(fadeSpeed / 1000);
        }
        yield return new WaitForSeconds(0.01f);
    }
    public IEnumerator IFadeIn(float fadeSpeed = 4)
    {
        if (FadedIn)
            yield break;

        fadeImage.color = new Color(0, 0, 0, 255);
        fadeImage.enabled = true;
        float alpha = 1;

        while (!FadedIn)
        {
            alpha -= fadeSpeed / 100;

            if (alpha < 0) alpha = 0;

            fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, alpha);

            if (fadeImage.color.a <= 0.01f)
            {
                FadedIn = true;
                // Once the image is clear it is disabled, so it stops drawing.
                fadeImage.enabled = false;
                FadedOut = false;
            }

            // Each step waits fadeSpeed/100 seconds. With the default of 4, that is 25 steps of
            // 0.04 seconds, about one second in all.
            yield return new WaitForSeconds(fadeSpeed/100);
        }
    }
}
