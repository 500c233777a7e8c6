/*
 * Holds notifications in a list until a Dequeue overload removes the first match and posts it
 * through the scene's NotificationCenter. A match can be by position alone, by message, by sender,
 * or by both. Clear returns every held notification to Pool<Notification> and empties the list,
 * and it also runs when the component is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Class Usage:
/// This is scene singleton. Was designed for centralize function call.
/// </summary>
public class NotificationQueue : SceneSingleton<NotificationQueue>
{
    List<Notification> items = new List<Notification>();

    public void Enqueue( Notification notification )
    {
        items.Add( notification );
    }

    public bool Dequeue()
    {
        // The always-true predicate picks the first item, so items leave in insertion order. On an
        // empty list Find yields the default value, which Remove doesn't find, so false is
        // returned and nothing is posted.
        Notification notification = items.Find( ( item ) => { return true; } );
        if ( items.Remove( notification ))
        {
            SceneSingleton<NotificationCenter>.Instance.PostNotification( notification );
            return true;
        }
        return false;
    }

    public bool Dequeue( string message )
    {
        // With several matches only the earliest is dequeued.
        Notification notification = items.Find( ( item ) => { return item.message == message; } );
        if ( items.Remove( notification ) )
        {
            SceneSingleton<NotificationCenter>.Instance.PostNotification( notification );
            return true;
        }
        return false;
    }

    public bool Dequeue( GameObject sender )
    {
        Notification notification = items.Find( ( item ) => { return item.sender == sender; } );
        if (items.Remove(notification))
        {
            SceneSingleton<NotificationCenter>.Instance.PostNotification( notification );
            return true;
        }
        return false;
    }

    public bool Dequeue( string message, GameObject sender )
    {
        Notification notification = items.Find( ( item ) => { return ((item.message == message) && (item.sender == sender)); } );
        if ( items.Remove( notification ) )
        {
            SceneSingleton<NotificationCenter>.Instance.PostNotification( notification );
            return true;
        }
        return false;
    }

    public void Clear()
    {
        items.ForEach( ( item ) => 
        {
            // Only items still queued go back to the pool here; dequeued ones have been handed to
            // NotificationCenter instead.
            Pool<Notification>.Destroy( item );
            return;
        } );
        items.Clear();
    }


    //-------------------------
    #region NotificationQueue INTERNAL
    //-------------------------
    void OnDestroy()
    {
        Clear();
    }
    #endregion
}
