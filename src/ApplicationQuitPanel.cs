/*
 * Confirmation handlers: yes quits the application, and no deactivates this GameObject to hide the
 * prompt.
 */
using UnityEngine;
using Flow;

public class ApplicationQuitPanel : MonoBehaviour
{
    void Start ()
    {
    }
    void Update ()
    {
    }
    public void OnYesButtonClicked()
    {
        Application.Quit();
    }
    public void OnNoButtonClicked()
    {
        gameObject.SetActive(false);
    }
}
