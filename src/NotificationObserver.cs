using UnityEngine;

[AddComponentMenu( "Scene Component/NotificationObserver" )]
/// <summary>
/// Class Usage:
/// Attach this component to anywhere.
/// Invokes "OnNotification" to itself when a notification received.
/// And make sure at least filled one of message or sender variables.
/// </summary>
public class NotificationObserver : MonoBehaviour
{
    public string message;
    public GameObject sender;


    //-------------------------
    #region NotificationObserver INTERNAL
    //-------------------------
    void Awake()
    {
        // With neither a message nor a sender, the observer is never registered and this component
        // receives nothing.
        if ( string.IsNullOrEmpty( message ) && sender == null )
        {
            Debug.LogWarning( name + ": NotificationObserver requires message or sender" );
            return;
        }

        if ( SceneSingleton<NotificationCenter>.Instance == null )
        {
            Debug.LogWarning( name + ": NotificationObserver requires NotificationCenter" );
            return;
        }

        SceneSingleton<NotificationCenter>.Instance.AddObserver( Internal_OnNotification, message, sender );
    }

    /// <summary>
    /// Unregisters so the center stops calling back into a destroyed component. This is skipped
    /// when the center itself is already gone.
    /// </summary>
    void OnDestroy()
    {
        if ( SceneSingleton<NotificationCenter>.Instance != null )
        {
            SceneSingleton<NotificationCenter>.Instance.RemoveObserver( Internal_OnNotification );
        }
    }

    void Internal_OnNotification( Notification notification )
    {
        // DontRequireReceiver lets this component sit on an object that has no OnNotification
        // handler without logging errors.
        this.SendMessage( "OnNotification", notification, SendMessageOptions.DontRequireReceiver );
    }
    #endregion
}
