using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Class Usage:
/// This is scene singleton. Observers hear posts of their message (an empty message hears all),
/// and only their sender's posts when they gave one.
/// </summary>
public class NotificationCenter : SceneSingleton<NotificationCenter> {

	public delegate void Observer(Notification notification);

	class Entry {
		public Observer observer;
		public string message;
		public GameObject sender;
		public bool removed;
	}

	List<Entry> entries = new List<Entry>();

	public void AddObserver(Observer observer, string message, GameObject sender = null) {
		Entry entry = new Entry();
		entry.observer = observer;
		entry.message = message;
		entry.sender = sender;
		entries.Add(entry);
	}

	public void RemoveObserver(Observer observer) {
		entries.RemoveAll((entry) => { return entry.removed = entry.observer == observer; });
	}

	public void PostNotification(string message) {
		PostNotification(message, null);
	}

	/// <summary>
	/// The delay is not used: the post goes out at once.
	/// </summary>
	public void PostNotification(string message, IDictionary userInfo, float delay) {
		PostNotification(message, userInfo);
	}

	public void PostNotification(string message, IDictionary userInfo) {
		Notification notification = Pool<Notification>.Create();
		notification.message = message;
		notification.sender = null;
		notification.userInfo = userInfo ?? new Dictionary<string, object>();
		PostNotification(notification);
		Pool<Notification>.Destroy(notification);
	}

	/// <summary>
	/// Runs over a copy, so observers added during the post wait for the next one and removed ones
	/// are skipped.
	/// </summary>
	public void PostNotification(Notification notification) {
		foreach (Entry entry in entries.ToArray()) {
			if (!entry.removed && (string.IsNullOrEmpty(entry.message) || entry.message == notification.message)
				&& (entry.sender == null || entry.sender == notification.sender)) {
				entry.observer(notification);
			}
		}
	}
}
