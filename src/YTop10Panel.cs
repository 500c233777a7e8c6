/*
 * Runs a code-entry popup. Enabling it plays a scale-up animation and then posts
 * YTop10Panel_Enabled, and disabling it posts YTop10Panel_Disabled. The code is typed on the touch
 * screen keyboard and copied into a label each frame. Submitting strips separators and wraps the
 * blocking YtopApi.getBonus call in post and receive notifications. On a "success" reply it adds
 * 10000 coins, saves, sets the YTop10 preference and plays the hide animation; any other reply's
 * message is shown in the label. YTopResult is the reply shape given to the JSON deserializer.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class YTop10Panel : MonoBehaviour
{
    public UILabel codeLabel;
    
    public UIButton submitButton;

    void OnEnable()
    {
        // The coroutine is started by its method name, taken from a delegate, so StopCoroutine
        // with that name can halt it.
        StartCoroutine( new Func<IEnumerator>( ShowCoroutine ).Method.Name );
    }

    void OnDisable()
    {
        Dictionary<string, object> userInfo = new Dictionary<string, object>();
        userInfo.Add( "name", this.name );
        userInfo.Add( "gameObject", this.gameObject );
        SceneSingleton<NotificationCenter>.Instance.PostNotification( Message.YTop10Panel_Disabled, userInfo );
    }

    TouchScreenKeyboard touchScreenKeyboard = null;
    void Update()
    {
        // The label follows the keyboard only while one is set. A failed submit clears it so the
        // error text isn't overwritten the next frame.
        if ( touchScreenKeyboard != null )
        {
            codeLabel.text = touchScreenKeyboard.text;    
        }
    }

    public void OnSubmitButtonClicked()
    {
        string text = this.codeLabel.text;
        if ( touchScreenKeyboard != null )
        {
          if ( touchScreenKeyboard.active ) { touchScreenKeyboard.active = false; }
        }

        // Spaces, dots, commas and colons are removed, so "AB 12.34" is sent as "AB1234".
        text = text.Replace( " ", string.Empty );
        text = text.Replace( ".", string.Empty );
        text = text.Replace( ",", string.Empty );
        text = text.Replace( ":", string.Empty );
        Debug.Log( text );

        string result = string.Empty;
		try
        {
            // WaitingPanel listens for this pair; the receive message is posted on both the
            // failure and success paths so the spinner is hidden either way.
            SceneSingleton<NotificationCenter>.Instance.PostNotification( Message.YTop10Panel_Post_Request );
            result = YtopApi.getBonus(text);
        }
        catch(System.Exception e)
        {
			Debug.Log(e);
            SceneSingleton<NotificationCenter>.Instance.PostNotification( Message.YTop10Panel_Receive_Request );
            return;
        }
        SceneSingleton<NotificationCenter>.Instance.PostNotification( Message.YTop10Panel_Receive_Request );

        YTopResult content = RenlavioJSON.Json.Deserialize<YTopResult>( result );
        if ( content.result == "success" )
        {
            UserData userData = SceneSingleton<DataLoader>.Instance.UserData;
            userData.coin += 10000;
            SceneSingleton<DataLoader>.Instance.SaveUserData();

            Dictionary<string, object> userInfo = new Dictionary<string, object>();
			userInfo.Add( "increaseCoin", 10000 );
			SceneSingleton<NotificationCenter>.Instance.PostNotification( Message.UserData_Modified, userInfo );
            // Records the successful redemption under the YTop10 key.
            PlayerPrefs.SetInt( "YTop10", 1 );

            StartCoroutine( new Func<IEnumerator>( HideCoroutine ).Method.Name );
        }
        else
        {
            touchScreenKeyboard = null;
			Debug.Log(content.message);
            codeLabel.text = content.message;
        }
        
    }

    public void OnCodeLabelButtonClicked()
    {
        // The keyboard opens with empty text, so whatever is typed replaces the label from
        // scratch.
        touchScreenKeyboard = TouchScreenKeyboard.Open(string.Empty);
    }

    public void OnCancelLabelButtonClicked()
    {
        StartCoroutine( new Func<IEnumerator>( HideCoroutine ).Method.Name );
    }

    IEnumerator ShowCoroutine()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict[ "originScale" ] = ( 0.1f );
        dict[ "targetScale" ] = ( 1.1f );
        dict[ "time" ] = ( 0.1f );
        // Each yield waits for the nested scale to finish: 0.1 to 1.1, then 1.1 to 1.0, each over
        // 0.1 s, giving a small overshoot. The dictionary can be reused because ScaleCoroutine
        // reads its keys before its first yield.
        yield return StartCoroutine( new Func<object, IEnumerator>( ScaleCoroutine ).Method.Name, dict );

        dict[ "originScale" ] = ( 1.1f );
        dict[ "targetScale" ] = ( 1.0f );
        dict[ "time" ] = ( 0.1f );
        yield return StartCoroutine( new Func<object, IEnumerator>( ScaleCoroutine ).Method.Name, dict );

        Dictionary<string, object> userInfo = new Dictionary<string, object>();
        userInfo.Add("name", this.name);
        userInfo.Add("gameObject", this.gameObject);
        // The Enabled message is posted only after both scale steps finish.
        SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.YTop10Panel_Enabled, userInfo);
    }

    IEnumerator HideCoroutine()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict[ "originScale" ] = ( 1.0f );
        dict[ "targetScale" ] = ( 1.1f );
        dict[ "time" ] = ( 0.1f );
        yield return StartCoroutine( new Func<object, IEnumerator>( ScaleCoroutine ).Method.Name, dict );
        
        dict[ "originScale" ] = ( 1.1f );
        dict[ "targetScale" ] = ( 0.1f );
        dict[ "time" ] = ( 0.1f );
        yield return StartCoroutine( new Func<object, IEnumerator>( ScaleCoroutine ).Method.Name, dict );
        // Deactivating the object runs OnDisable, which posts YTop10Panel_Disabled.
        this.gameObject.SetActive( false );
    }

    IEnumerator ScaleCoroutine( object obj )
    {
        Dictionary<string, object> dict = obj as Dictionary<string, object>;
        // Without an originScale key the current x scale is the start, and without a gameObject
        // key this transform is scaled.
        float originScale = this.transform.localScale.x;
        float targetScale = (float)dict[ "targetScale" ];
        float time = (float)dict[ "time" ];
        Transform scaleTransform = this.transform;

        if ( dict.ContainsKey( "originScale" ) )
        {
            originScale = (float)dict[ "originScale" ];
        }
        if ( dict.ContainsKey( "gameObject" ) )
        {
            scaleTransform = ( dict[ "gameObject" ] as GameObject ).transform;
        }
        
        // For 0.1 to 1.1 over 0.1 s, totalScale is 1.0, speed is 10 per second and direction is
        // +1.
        float totalScale = ( originScale - targetScale );
        totalScale = Mathf.Abs( totalScale );
        float speed = totalScale / time;

        float direction = 1;
        if ( originScale > targetScale ) 
        {
            direction = -1; 
        }

        float accumScale = 0;
        scaleTransform.localScale = Vector3.one * originScale;
        while (true)
        {
            float deltaScale = Time.deltaTime * speed;
            accumScale += deltaScale;
            deltaScale = deltaScale * direction;

            // accumScale tracks the distance covered. Once it passes totalScale the target is set
            // exactly, so the last frame lands on it instead of overshooting.
            if ( accumScale > totalScale )
            {
                scaleTransform.localScale = Vector3.one * targetScale;
                break;
            }
            
            // All three axes step by the same amount, so a uniform scale stays uniform.
            Vector3 currentScale = scaleTransform.localScale;
            currentScale.x += deltaScale;
            currentScale.y += deltaScale;
            currentScale.z += deltaScale;
            scaleTransform.localScale = currentScale;
            yield return null;
        }
    }
    
}
/// <summary>
/// Fields start as empty strings rather than null.
/// </summary>
public class YTopResult
{
    public string result;
    public string code;
	public string message;
    public YTopResult()
    {
        result = string.Empty;
        code = string.Empty;
        this.message = string.Empty;
    }
}
