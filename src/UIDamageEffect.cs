/*
 * Flashes a full-screen sprite when the rocket player is damaged or reaches the bottom, fades it
 * through a coroutine, and hides it when the opening countdown starts. Awake registers the three
 * handlers with the notification center. Each damage or bottom message restarts the one named
 * fade, so only one fade runs at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIDamageEffect : MonoBehaviour 
{
    private UISprite sprite;

	// Use this for initialization
	void Awake() {
        sprite = GetComponent<UISprite>();

        var center = SceneSingleton<NotificationCenter>.Instance;
        center.AddObserver(On_RocketPlayer_Damaged, Message.RocketPlayer_Damaged);
        center.AddObserver(On_RocketPlayer_ReachBottom, Message.RocketPlayer_ReachBottom);
        center.AddObserver(On_OpeningPanel_Count_Start, Message.OpeningPanel_Count_Start);
        
        sprite.alpha = 0;

        // Sizes the sprite to cover the screen: its height is the UIRoot active height and its
        // width follows the camera aspect, so 640 high at aspect 1.5 gives 960 wide.
        var root = GameObject.FindObjectOfType<UIRoot>();
        var mainCamera = GameObject.FindObjectOfType<Camera>();
        sprite.height = root.activeHeight;
        sprite.width = ((int)(root.activeHeight*mainCamera.aspect));
	}

    void On_RocketPlayer_Damaged(Notification notification)
    {
        sprite.alpha = 1;
        Dictionary<string,object> dic = new Dictionary<string, object>();
        dic["targetAlpha"] = 0f;
        dic["time"] = 0.6f;
    	// Stopping by name works only because the fade is also started by name; stopping first
    	// keeps an older fade from fighting the new one.
    	this.StopCoroutine ("AlphaCoroutine");
        this.StartCoroutine("AlphaCoroutine",dic);

    }

    void On_RocketPlayer_ReachBottom(Notification notification)
    {
        sprite.alpha = 1;
        Dictionary<string,object> dic = new Dictionary<string, object>();
        dic["targetAlpha"] = 0.5f;
        dic["time"] = 5.0f;
    	this.StopCoroutine ("AlphaCoroutine");
        this.StartCoroutine("AlphaCoroutine",dic);

    }
    
    void On_OpeningPanel_Count_Start(Notification notification)
    {
    	this.StopAllCoroutines();
        sprite.alpha = 0;
    }

	IEnumerator AlphaCoroutine (object obj)
    {
        Dictionary<string,object> dict = (Dictionary<string,object>) obj;
        float originAlpha = sprite.alpha;
        float targetAlpha = (float) dict ["targetAlpha"];
        float time = (float)dict["time"];
    
        float totalAlpha = originAlpha - targetAlpha;
        totalAlpha = Mathf.Abs (totalAlpha);
    
        float direction = 1;
        if (originAlpha > targetAlpha) {
            direction = -1;
        }
    
        float accumAlpha = 0;

        while (true){
	        	
	        // Each frame changes alpha by deltaTime divided by time, so time is the length of a
	        // full 0-to-1 change; the bottom fade from 1 to 0.5 with time 5 therefore ends after
	        // 2.5 seconds.
	        float deltaAlpha = GameUtility.deltaTime/ time;
            accumAlpha += deltaAlpha;
            
	        deltaAlpha = deltaAlpha * direction;
            sprite.alpha += deltaAlpha;
    
            
            if (accumAlpha > totalAlpha){
            	break;
            }
            
            yield return null;
        }
        // The last step usually overshoots slightly, so alpha is set exactly to the target here.
        sprite.alpha = targetAlpha;
    }
    
}
