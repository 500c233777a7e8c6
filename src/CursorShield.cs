/*
 * Shows a spinning shield while the rocket player is immortal. On enable the shield starts at
 * scale zero with its icon rotating every frame. The immortal start notification pops it up to 2
 * and settles it at 1.1; the finish notification pops it to 2 and shrinks it to 0. Each handler
 * stops the show animation and scale step before starting its own sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CursorShield : MonoBehaviour
{
    public GameObject icon;
    public GameObject circle;

    void Awake()
    {
        NotificationCenter nc = SceneSingleton<NotificationCenter>.Instance;
        nc.AddObserver(On_RocketPlayer_Immortal_Start, Message.RocketPlayer_Immortal_Start);
        nc.AddObserver(On_RocketPlayer_Immortal_Finish, Message.RocketPlayer_Immortal_Finish);
    }

    void OnEnable()
    {
        StopAllCoroutines();
        // Clears any rotation or animation left from an earlier enable, so a single rotation runs.
        StartCoroutine("RotateIconCoroutine");
        transform.localScale = Vector3.zero;
    }

    IEnumerator ShowAnimationCoroutine()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        
        dict["targetScale"] = 2f;
        dict["time"] = 0.1f;
        yield return StartCoroutine("ScaleCoroutine", dict);

        dict["targetScale"] = 1.1f;
        dict["time"] = 0.1f;
        yield return StartCoroutine("ScaleCoroutine", dict);
    }

    IEnumerator HideAnimationCoroutine()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();

        dict["targetScale"] = 2f;
        dict["time"] = 0.1f;
        yield return StartCoroutine("ScaleCoroutine", dict);

        dict["targetScale"] = 0f;
        dict["time"] = 0.1f;
        yield return StartCoroutine("ScaleCoroutine", dict);        
    }

    IEnumerator RotateIconCoroutine()
    {
        while (true)
        {
            // Five degrees around the y axis per frame, so the spin speed follows the frame rate.
            icon.transform.Rotate(Vector3.up, 5);
            yield return null;
        }
    }

    /// <summary>
    /// Starts from the current x scale, so each step continues from wherever the last one stopped.
    /// Scale changes by GameUtility.deltaTime / time per frame whatever the distance, so time is
    /// per unit of scale: 0 to 2 with time 0.1 needs 0.2 of summed GameUtility.deltaTime. The step
    /// is applied before the check, so the scale can pass the target for a frame before the final
    /// assignment sets it exactly.
    /// </summary>
    IEnumerator ScaleCoroutine(object obj)
    {
        Dictionary<string, object> scaleDict = (Dictionary<string, object>)obj;

        float originScale = this.transform.localScale.x;
        float targetScale = (float)scaleDict["targetScale"];
        float time = (float)scaleDict["time"];
        float totalScale = originScale - targetScale;
        totalScale = Mathf.Abs(totalScale);

        float direction = 1.0f;
        if (originScale > targetScale)
        {
            direction = -1.0f;
        }

        float accumScale = 0f;
        while (true)
        {
            float deltaScale = GameUtility.deltaTime / time;

            accumScale += deltaScale;

            deltaScale = deltaScale * direction;

            Vector3 currentScale = this.transform.localScale;
            currentScale.x += deltaScale;
            currentScale.y += deltaScale;
            currentScale.z += deltaScale;
            this.transform.localScale = currentScale;

            if (accumScale > totalScale)
            {
                break;
            }
            yield return null;
        }

        this.transform.localScale = Vector3.one * targetScale;
    }

    private void On_RocketPlayer_Immortal_Start(Notification notification)
    {
        // A show or hide still running is stopped with its scale step, so no two run at once.
        StopCoroutine("ShowAnimationCoroutine");
        StopCoroutine("HideAnimationCoroutine");
        StopCoroutine("ScaleCoroutine");
        StartCoroutine("ShowAnimationCoroutine");
    }

    private void On_RocketPlayer_Immortal_Finish(Notification notification)
    {
        // The hide sequence starts from whatever scale the stopped show animation reached.
        StopCoroutine("ShowAnimationCoroutine");
        StopCoroutine("ScaleCoroutine");
        StartCoroutine("HideAnimationCoroutine");
    }

}
