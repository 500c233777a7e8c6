using UnityEngine;
using System.Collections;

/// <summary>
/// One post of the NotificationCenter. userInfo is never null when the center posts it.
/// </summary>
public class Notification {
	public string message;
	public GameObject sender;
	public IDictionary userInfo;
}
