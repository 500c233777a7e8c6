/*
 * Every frame, including in the editor, sets this UIPanel's depth to the parent panel's depth plus
 * addDepth.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIPanelObserver : MonoBehaviour {

    public UIPanel parentPanel;
    public int addDepth;
    private UIPanel panel;

    private void Awake()
    {
        panel = GetComponent<UIPanel>();
    }

    private void Update () {
        panel.depth = parentPanel.depth + addDepth;
    }
}
