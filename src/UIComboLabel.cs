/*
 * Pops this object's scale up to 5 and back to 1 each time the score combo goes up, restarting the
 * pop if one is already running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIComboLabel : MonoBehaviour {

	// Use this for initialization
    void Awake()
    {
        NotificationCenter center = SceneSingleton<NotificationCenter>.Instance;
        center.AddObserver(On_ScoreManager_ComboUp, Message.ScoreManager_ComboUp);
    }

    void On_ScoreManager_ComboUp(Notification notification)
    {
        // A pop still running is stopped with its scale step; the new one starts from where it is.
        StopCoroutine("ScaleUpDownAnimation");
        StopCoroutine("ScaleCoroutine");
        StartCoroutine("ScaleUpDownAnimation");
    }

    IEnumerator ScaleUpDownAnimation()
    {
        // Both steps share one dictionary; it can be overwritten for the second step because the
        // first ScaleCoroutine has finished by then.
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["targetScale"] = 5f;
        dict["time"] = 0.1f;
        yield return StartCoroutine("ScaleCoroutine", dict);
        dict["targetScale"] = 1f;
        dict["time"] = 0.1f;
        yield return StartCoroutine("ScaleCoroutine", dict);
    }

    IEnumerator ScaleCoroutine(object obj)
    {
        Dictionary<string, object> scaleDict = (Dictionary<string, object>)obj;
        // Only the x scale is read. Every axis gets the same increment, and the result is snapped
        // to the uniform target at the end.
        var originScale = transform.localScale.x;
        var targetScale = (float)scaleDict["targetScale"];
        var time = (float)scaleDict["time"];
        var totalScale = originScale-targetScale;
        totalScale = Mathf.Abs(totalScale);
        var deltaScaleValue = totalScale / time;

        var direction = 1f;
        if (originScale > targetScale)
            direction = -1f;

        var accumScale = 0f;


        while(true)
        {
            // Steps at a constant rate of distance over time, using GameUtility.deltaTime, until
            // the accumulated change passes the total. For example, going from 1 to 5 in 0.1 s
            // gives 40 per second, or 0.8 per frame at a deltaTime of 0.02; the loop breaks on the
            // sixth frame at an accumulated 4.8, and the scale is then snapped to 5.
            var deltaScale = GameUtility.deltaTime * deltaScaleValue;
            accumScale += deltaScale;
            deltaScale *= direction;

            Vector3 currentScale = transform.localScale;
            currentScale.x = currentScale.x + deltaScale;
            currentScale.y = currentScale.y + deltaScale;
            currentScale.z = currentScale.z + deltaScale;
            transform.localScale = currentScale;
            if (accumScale > totalScale)
                break;
            yield return null;
        }
        transform.localScale = Vector3.one * targetScale;
    }
}
