/*
 * Plays a cutscene script made of tokens shaped like <Name(arguments)> as camera and timing steps,
 * one token after another. IParseGameEvent finds every token with a regular expression, splits its
 * argument text on commas, and dispatches on the name. The steps are fades, waits, zooms, or moves
 * of the cutscene camera toward objects looked up by name in
 * VELRALIX_Defaults.ii.interactiveObjects. Nested coroutines are started on CutsceneController.ii
 * because this class is not a component and cannot start them itself. A wrong argument count stops
 * the whole script, while an unknown name does nothing and bad numbers either fall back to
 * defaults or skip that step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;
using System.Globalization;

namespace VELRALIX
{
    public class GameEventParser
    {
        public IEnumerator IParseGameEvent(string message)
        {
            // The lazy groups keep tokens apart: "<FadeOut(2)><Wait(1.5)>" gives two matches,
            // FadeOut with "2" and then Wait with "1.5". Text outside the angle brackets is
            // ignored.
            MatchCollection Matches = Regex.Matches(message, @"\<(.*?)\((.*?)\)\>");

            Debug.Log(Matches.Count);

            foreach (Match match in Matches)
            {
                string Method = match.Groups[1].Value;
                string Parameters = match.Groups[2].Value;
                // Empty parentheses still give one element, an empty string. So "<FadeOut()>"
                // passes the single-argument check and then uses its default speed.
                string[] splittedParameters = Parameters.Split(',');

                // Waits briefly and until the end of the frame, then snaps the cutscene camera
                // back to the main camera's view.
                if (Method == "Default")
                {
                    yield return new WaitForSeconds(0.1f);
                    yield return new WaitForEndOfFrame();
                    CutsceneCamera.ii.AlignWithMainCamera();
                }

                //--------FadeOut---------------------------------------
                else if (Method == "FadeOut")
                {
                    // A wrong count ends the whole script through yield break, so the tokens after
                    // it are never played.
                    if (splittedParameters.Length != 1)
                    {
                        Debug.LogError("Incorrect Number of parameters for" + Method + " : Expecting 1 but it has " + splittedParameters.Length + " Aborting!");
                        yield break;
                    }

                    float fadeSpeed;
                    // NumberStyles.Float with the invariant culture reads a dot as the decimal
                    // separator whatever the system locale, and it allows surrounding spaces, so "
                    // 2.5" still parses.
                    bool hasSpeed = float.TryParse(splittedParameters[0], NumberStyles.Float, CultureInfo.InvariantCulture, out fadeSpeed);

                    if (!hasSpeed)
                    {
                        // An empty or unparsable speed falls back to 5.
                        fadeSpeed = 5f;
                    }

                    yield return CutsceneController.ii.StartCoroutine(VELRALIX_CameraEffects.ii.IFadeOut(fadeSpeed));
                }

                //--------FadeIn---------------------------------------
                else if (Method == "FadeIn")
                {
                    if (splittedParameters.Length != 1)
                    {
                        Debug.LogError("Incorrect Number of parameters for" + Method + " : Expecting 1 but it has " + splittedParameters.Length + " Aborting!");
                        yield break;
                    }

                    float fadeSpeed;
                    bool hasSpeed = float.TryParse(splittedParameters[0], NumberStyles.Float, CultureInfo.InvariantCulture, out fadeSpeed);
                    if (!hasSpeed)
                    {
                        fadeSpeed = 5f;
                    }

                    yield return CutsceneController.ii.StartCoroutine(VELRALIX_CameraEffects.ii.IFadeIn(fadeSpeed));
                }

                //--------Fade---------------------------------------
                else if (Method == "Fade")
                {
                    if (splittedParameters.Length != 1)
                    {
                        Debug.LogError("Incorrect Number of parameters for" + Method + " : Expecting 1 but it has " + splittedParameters.Length + " Aborting!");
                        yield break;
                    }

                    float fadeSpeed;
                    bool hasSpeed = float.TryParse(splittedParameters[0], NumberStyles.Float, CultureInfo.InvariantCulture, out fadeSpeed);
                    if (!hasSpeed)
                    {
                        fadeSpeed = 5f;
                    }
                    // Plays a full fade out, then a fade in at the same speed, awaiting each one.
                    yield return CutsceneController.ii.StartCoroutine(VELRALIX_CameraEffects.ii.IFadeOut(fadeSpeed));
                    yield return CutsceneController.ii.StartCoroutine(VELRALIX_CameraEffects.ii.IFadeIn(fadeSpeed));
                }

                //--------Wait---------------------------------------
                else if (Method == "Wait")
                {
                    if (splittedParameters.Length != 1)
                    {
                        Debug.Log("Incorrect Number of parameters for Wait: Expecting 1, Aborting!");
                        yield break;
                    }

                    // The parsed time is handed to a new Wait event, and its IExecute coroutine is
                    // awaited.
                    Wait waitEvent = new Wait();

                    float time = 0.0f;
                    var parsed = float.TryParse(splittedParameters[0], NumberStyles.Float, CultureInfo.InvariantCulture, out time);
                    if (parsed)
                    {
                        waitEvent.time = time;
                        Debug.Log("Waiting " + waitEvent.time + " Seconds");
                        yield return CutsceneController.ii.StartCoroutine(waitEvent.IExecute());
                    }
                    else
                    {
                        // Unlike a wrong count, a bad number only skips this wait, and the script
                        // goes on with the next token.
                        Debug.Log("Format exception, ant get a number from the parameters");
                    }
                }

                //--------Zooming---------------------------------------
                else if (Method == "Zooming")
                {
                    // Takes one or two arguments. If the time is missing or bad, the speed-only
                    // overload is used; if the speed is bad, nothing starts.
                    if (splittedParameters.Length != 1 && splittedParameters.Length != 2)
                    {
                        Debug.Log("Incorrect Number of parameters for Zoom: Expecting 1 or 2, Aborting!");
                        yield break;
                    }

                    float speed = 0.0f, time = 0.0f;

                    bool hasSpeed = false;
                    bool hasTime = false;

                    hasSpeed = float.TryParse(splittedParameters[0], NumberStyles.Float, CultureInfo.InvariantCulture, out speed);

                    if (splittedParameters.Length == 2)
                    {
                        hasTime = float.TryParse(splittedParameters[1], NumberStyles.Float, CultureInfo.InvariantCulture, out time);
                    }

                    if (hasSpeed && hasTime)
                    {
                        Debug.Log("Zoominig at: " + speed + " ");
                        // Not awaited: the zoom runs alongside the tokens that follow, unlike the
                        // Zoom step below.
                        CutsceneController.ii.StartCoroutine(CutsceneCamera.ii.Zoom(speed, time));
                    }
                    else if (hasSpeed && !hasTime)
                    {
                        Debug.Log("Zoominig at: " + speed + " ");
                        CutsceneController.ii.StartCoroutine(CutsceneCamera.ii.Zoom(speed));
                    }
                }
                else if (Method == "Zoom")
                {
                    // Both speed and time are required, and the zoom is awaited to its end. If
                    // either fails to parse, the step does nothing.
                    if (splittedParameters.Length != 2)
                    {
                        Debug.Log("Incorrect Number of parameters for Zoom: Expecting 2, Aborting!");
                        yield break;
                    }


                    float speed = 0.0f, time = 0.0f;

                    bool hasSpeed = float.TryParse(splittedParameters[0], NumberStyles.Float, CultureInfo.InvariantCulture, out speed);
                    bool hasTime = float.TryParse(splittedParameters[1], NumberStyles.Float, CultureInfo.InvariantCulture, out time);

                    if (hasSpeed && hasTime)
                    {
                        Debug.Log("Zoominig at: " + speed + " for " + time + " seconds");
                        yield return CutsceneController.ii.StartCoroutine(CutsceneCamera.ii.Zoom(speed, time));
                    }
                }

                //--------CloseOn---------------------------------------
                else if (Method == "ClosingOn")
                {
                    if (splittedParameters.Length != 2 && splittedParameters.Length != 1)
                    {
                        Debug.LogError("Incorrect Number of parameters for" + Method + " : Expecting 1 or 2, but it has " + splittedParameters.Length + " Aborting!");
                        yield break;
                    }



                    float margin = 0.0f;

                    // Check for  existence of interactiveObject in the current scene
                    BaseObject baseObject;
                    // The key is the first argument exactly as split, spaces included, so
                    // "<ClosingOn( Door)>" looks for " Door". An unknown name leaves hasObject
                    // false, and the step does nothing.
                    bool hasObject = VELRALIX_Defaults.ii.interactiveObjects.TryGetValue(splittedParameters[0], out baseObject);

                    if (splittedParameters.Length == 2)
                    {
                        // A bad margin leaves the margin at 0, since TryParse writes 0 on failure.
                        float.TryParse(splittedParameters[1], NumberStyles.Float, CultureInfo.InvariantCulture, out margin);
                    }

                    if (hasObject)
                    {
                        Camera c = CutsceneCamera.ii.cam;
                        float _osize = 0.0f;

                        // Half the object's height is used because an orthographic size is half
                        // the view's vertical extent. The sprite bounds are tried first, then a
                        // collider on the object, then one on a child; with none of these the size
                        // is just the margin. Example: a sprite 4 units tall with margin 1 gives
                        // size 3.
                        if (baseObject.GetComponent<SpriteRenderer>() != null)
                        {
                            _osize = baseObject.GetComponent<SpriteRenderer>().bounds.size.y / 2;
                        }
                        else if (baseObject.GetComponent<Collider2D>() != null)
                        {
                            _osize = baseObject.GetComponent<Collider2D>().bounds.size.y / 2;
                        }
                        else if (baseObject.GetComponentInChildren<Collider2D>() != null)
                        {
                            _osize = baseObject.GetComponentInChildren<Collider2D>().bounds.size.y / 2;
                        }

                        yield return new WaitForSeconds(0.1f);
                        yield return new WaitForEndOfFrame();

                        c.orthographicSize = _osize + margin;
                        yield return new WaitForSeconds(0.001f);
                        // Only x and y follow the object; the camera keeps its own z, as the pans do.
                        c.transform.position = new Vector3(baseObject.transform.position.x, baseObject.transform.position.y, c.transform.position.z);

                    }
                }
                //-------PanCloseOn-------------------------------
                else if (Method == "PanCloseOn")
                {
                    // Takes an object name, an optional speed and an optional margin. Any other
                    // count aborts the script.
                    if (splittedParameters.Length != 3 && splittedParameters.Length != 2 && splittedParameters.Length != 1)
                    {
                        Debug.LogError("Incorrect Number of parameters for" + Method + " : Expecting 1 to 3, but it has " + splittedParameters.Length + " Aborting!");
                        yield break;
                    }

                    float timer = 0f;
                    float _osize = 0.0f;
                    float margin = 0.0f;

                    // Only the z of this starting position is used, to keep the camera's depth
                    // during the pan.
                    Vector3 DefaultPosition = CutsceneCamera.ii.cam.transform.position;

                    // Check for  existence of interactiveObject in the current scene
                    BaseObject baseObject;
                    bool hasObject = VELRALIX_Defaults.ii.interactiveObjects.TryGetValue(splittedParameters[0], out baseObject);

                    float speed;

                    // A missing or unparsable second argument defaults the speed to 1.
                    if (splittedParameters.Length < 2 || !float.TryParse(splittedParameters[1], NumberStyles.Float, CultureInfo.InvariantCulture, out speed))
                    {
                        speed = 1;
                    }

                    // A third argument sets the margin; without it the margin is 0.5.
                    if (splittedParameters.Length == 3)
                    {
                        float.TryParse(splittedParameters[2], NumberStyles.Float, CultureInfo.InvariantCulture, out margin);
                    }
                    else
                    {
                        margin = 0.5f;
                    }

                    if (hasObject)
                    {
                        // Each frame interpolates from the camera's current position and size, not
                        // from the starting ones, so the motion eases in toward the target. timer
                        // grows by deltaTime * speed; at speed 1 and 60 frames per second it
                        // passes 1 after about 60 frames. On the last step timer is above 1, and
                        // Lerp clamps it so the camera lands exactly on the target.
                        while (timer <= 1f)
                        {

                            timer += Time.deltaTime * speed;
                            // Vector2.Lerp drops z, and the next line puts back the camera's
                            // original depth.
                            Vector3 newPos = Vector2.Lerp(CutsceneCamera.ii.cam.transform.position, baseObject.transform.position, timer);
                            newPos.z = DefaultPosition.z;

                            // The object's height is re-read every frame, so a sprite or collider
                            // that changes size during the pan is followed.
                            if (baseObject.GetComponent<SpriteRenderer>() != null)
                            {
                                _osize = baseObject.GetComponent<SpriteRenderer>().bounds.size.y / 2;
                            }
                            else if (baseObject.GetComponent<Collider2D>() != null)
                            {
                                _osize = baseObject.GetComponent<Collider2D>().bounds.size.y / 2;
                            }
                            else if (baseObject.GetComponentInChildren<Collider2D>() != null)
                            {
                                _osize = baseObject.GetComponentInChildren<Collider2D>().bounds.size.y / 2;
                            }

                            float targetOrtSize = _osize + margin;
                            float newOrt = Mathf.Lerp(CutsceneCamera.ii.cam.orthographicSize, targetOrtSize, timer);
                            CutsceneCamera.ii.cam.orthographicSize = newOrt;

                            CutsceneCamera.ii.cam.gameObject.transform.position = newPos;

                            yield return new WaitForSeconds(0.001f);
                            yield return new WaitForEndOfFrame();
                        }
                    }
                }
                //----------End PanCloseOn -------------------------------

                //-------------------PanTo-----------------------------
                else if (Method == "PanTo")
                {

                    // Pans position only, with the same name and speed handling as PanCloseOn. The
                    // orthographic size is left unchanged.
                    if (splittedParameters.Length != 2 && splittedParameters.Length != 1)
                    {
                        Debug.LogError("Incorrect Number of parameters for" + Method + " : Expecting 1 or 2, but it has " + splittedParameters.Length + " Aborting!");
                        yield break;
                    }

                    float timer = 0f;

                    Vector3 DefaultPosition = CutsceneCamera.ii.cam.transform.position;


                    // Check for  existence of interactiveObject in the current scene
                    BaseObject baseObject;
                    bool hasObject = VELRALIX_Defaults.ii.interactiveObjects.TryGetValue(splittedParameters[0], out baseObject);

                    float speed;

                    // A missing or unparsable second argument defaults the speed to 1.
                    if (splittedParameters.Length < 2 || !float.TryParse(splittedParameters[1], NumberStyles.Float, CultureInfo.InvariantCulture, out speed))
                    {
                        speed = 1;
                    }


                    // A name that is not found skips the pan, and the script continues.
                    if (hasObject)
                    {
                        while (timer <= 1f)
                        {

                            // Same easing as PanCloseOn. A speed of 0 or less given as a number
                            // never lets timer pass 1, so the script stalls here.
                            timer += Time.deltaTime * speed;
                            Vector3 newPos = Vector2.Lerp(CutsceneCamera.ii.cam.transform.position, baseObject.transform.position, timer);
                            newPos.z = DefaultPosition.z;
                            CutsceneCamera.ii.gameObject.transform.position = newPos;
                            yield return new WaitForEndOfFrame();
                        }
                        
                    }
                }
                //----------End PanTo -------------------------------

                yield return new WaitForSeconds(0.001f);
            }//End Foreach


            // A final short wait runs after the last token before the coroutine completes.
            yield return new WaitForSeconds(0.01f);

        }//end IParseGameEvent




    }

}
