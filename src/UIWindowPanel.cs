using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The window panels open now; a panel adds itself when shown and removes itself when hidden.
/// </summary>
public static class UIWindowPanel {
	public static List<GameObject> windowPanelList = new List<GameObject>();
}
