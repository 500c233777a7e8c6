/*
 * Hides its GameObject on Awake once the stored fingerCount exceeds 3.
 */
using UnityEngine;
public class UIFinger : MonoBehaviour
{
    public int fingerCount;
 
    private void Awake()
    {
        fingerCount = PlayerPrefs.GetInt("fingerCount", 0);
        if (fingerCount > 3)
        {
            gameObject.SetActive(false);
        }
    }
}
