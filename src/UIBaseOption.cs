/*
 * Shows three on/off settings read from PlayerPrefs by swapping each sprite to its on or off
 * variant. The methods are virtual, so a subclass can change how the settings are read or drawn.
 */
using UnityEngine;

public class UIBaseOption : MonoBehaviour {

    public bool bgm;
    public bool sound;
    public bool pushNotification;
    public UISprite bgmSprite;
    public UISprite soundSprite;
    public UISprite pushNotificationSprite;
    protected string bgmSpriteName = string.Empty;
    protected string soundSpriteName = string.Empty;
    protected string pushNotificationSpriteName = string.Empty;
    


    protected virtual void Awake()
    {
        ResetOptionSprite();
    }

    protected virtual void ResetOptionSprite()
    {
        // Values are stored as the strings "true" or "false" and default to true; bool.Parse
        // throws on any other stored text.
        bgm = bool.Parse(PlayerPrefs.GetString("bgm", "true"));
        sound = bool.Parse(PlayerPrefs.GetString("sound", "true"));
        pushNotification = bool.Parse(PlayerPrefs.GetString("pushNotification", "true"));
        bgmSpriteName = RemoveString(bgmSprite.spriteName);
        soundSpriteName = RemoveString(soundSprite.spriteName);
        pushNotificationSpriteName = RemoveString(pushNotificationSprite.spriteName);

        SetOptionSprite(bgmSpriteName, bgm, bgmSprite);
        SetOptionSprite(soundSpriteName, sound, soundSprite);
        SetOptionSprite(pushNotificationSpriteName, pushNotification, pushNotificationSprite);
    }

    protected virtual void SetOptionSprite(string optionSpriteName, bool optionValue, UISprite optionSprite)
    {
        if (optionValue)
            optionSprite.spriteName = optionSpriteName + "on";
        else
            optionSprite.spriteName = optionSpriteName + "off";
    }

    protected string RemoveString(string source)
    {
        // Turns "bgm_on" or "bgm_off" into "bgm_", to which SetOptionSprite appends "on" or "off".
        // Every occurrence in the name is replaced, not just the last one.
        source = source.Replace("_on", "_");
        source = source.Replace("_off", "_");
        return source;
    }
}
