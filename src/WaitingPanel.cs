/*
 * Shows a spinning sprite over a background while a code request is in flight. The post-request
 * notification shows both and starts a rotation loop. The receive notification hides them and
 * stops every coroutine on this component.
 */
using UnityEngine;
using System.Collections;

public class WaitingPanel : MonoBehaviour
{
    public UISprite sprite;
    public UISprite background;
    
    void Awake()
    {
        NotificationCenter center = SceneSingleton<NotificationCenter>.Instance;
        center.AddObserver( On_YTop10Panel_Post_Request, Message.YTop10Panel_Post_Request );
        center.AddObserver( On_YTop10Panel_Receive_Request, Message.YTop10Panel_Receive_Request );
    }

    public void DoNothing()
    {

    }

    void On_YTop10Panel_Post_Request( Notification notification )
    {
        this.sprite.gameObject.SetActive( true );
        this.background.gameObject.SetActive( true );
        // Each post request starts another rotation coroutine; StopAllCoroutines on receive ends
        // them all together.
        StartCoroutine( RotateSprite() );
    }

    void On_YTop10Panel_Receive_Request( Notification notification )
    {
        this.sprite.gameObject.SetActive( false );
        this.background.gameObject.SetActive( false );
        StopAllCoroutines();
    }

    IEnumerator RotateSprite()
    {
        while ( true )
        {
            // 180 degrees per second about the forward axis, scaled by frame time, so a full turn
            // takes two seconds.
            this.sprite.transform.Rotate( Vector3.forward, 180.0f * Time.deltaTime );
            yield return null;
        }
    }
}
