/*
 * Runs the desktop panel's coin display: it stretches the panel and background to the screen
 * width, shows the user's coins and daily bonus, and answers gacha-start and user-data messages
 * with a floating red or green label. Each message sets that label's text, color and position,
 * refreshes the coin label from the shared user data, and starts CoinDecreaseAnimation. That
 * coroutine launches MoveCoroutine and AlphaCoroutine in parallel on one settings dictionary, so
 * the label drifts up while fading out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIDasktopPanel : MonoBehaviour {

    public UISprite desktopPanelSprite;
    public UISprite backgroundSprite;
    public UILabel coinLabel;
    public UILabel bonusLabel;
    public UILabel coinDecreaseLabel;

    private UIRoot root;
    private UICamera uiCamera;
    private UserData userData;

	void Awake () {
	    var center = SceneSingleton<NotificationCenter>.Instance;
        center.AddObserver(On_GachaPanel_Gacha_Start, Message.GachaPanel_Gacha_Start);
        center.AddObserver(On_UserData_Motified, Message.UserData_Modified);
        

        root = FindObjectOfType<UIRoot>();
        uiCamera = GameObject.Find("UICamera").GetComponent<UICamera>();

        // The width is the UIRoot active height times the camera aspect, so both sprites span the
        // screen at any aspect ratio.
        desktopPanelSprite.width = (int)(root.activeHeight * uiCamera.GetComponent<Camera>().aspect);
        backgroundSprite.width = (int)(root.activeHeight * uiCamera.GetComponent<Camera>().aspect);

        
        userData = SceneSingleton<DataLoader>.Instance.UserData;
        coinLabel.text = userData.coin.ToString ();
        
        coinDecreaseLabel.alpha = 0;




	}
    
    void Start()
    {
        // The bonus is shown as a truncated whole percentage, so a value of 0.25 shows 25.
        bonusLabel.text = "bonus\\n+" + (int)(GameUtility.dailyBonusValue * 100);
    }

    void On_GachaPanel_Gacha_Start(Notification notification)
    {
        int gachaPrice = (int)notification.userInfo["gachaPrice"];
        coinDecreaseLabel.text = "-" + gachaPrice;
        // The floating label jumps back onto the coin label for every message before the animation
        // offsets it.
        coinDecreaseLabel.transform.position = coinLabel.transform.position;
        coinDecreaseLabel.color = Color.red;
        coinDecreaseLabel.alpha = 1;
        this.StartCoroutine("CoinDecreaseAnimation");
        coinLabel.text = userData.coin.ToString();
    }

    void On_UserData_Motified(Notification notification)
    {
    
        // Only modifications that carry an increaseCoin entry show the green gain; other user-data
        // changes leave the display as it is.
        if (notification.userInfo.Contains("increaseCoin")) {
            
            //符号なし
            int increaseCoin = (int)notification.userInfo["increaseCoin"];
            coinDecreaseLabel.text = "+" + increaseCoin;
            coinDecreaseLabel.transform.position = coinLabel.transform.position;
            coinDecreaseLabel.color = Color.green;
            coinDecreaseLabel.alpha = 1;
            this.StartCoroutine("CoinDecreaseAnimation");
            coinLabel.text = userData.coin.ToString();
        }

    }

    private IEnumerator CoinDecreaseAnimation()
    {
        // The start point is 14 units left of the label's current local position and the end point
        // is 100 units above it. Both are flattened to z 0.
        var originPosition = coinDecreaseLabel.transform.localPosition + Vector3.left*14;
        var targetPosition = originPosition;
        originPosition.z = 0;
        targetPosition.z = 0;
        targetPosition += Vector3.up * 100;
        Debug.Log (targetPosition);

		Dictionary<string,object> dict = new Dictionary<string, object> ();
        dict.Add("gameObject",coinDecreaseLabel.gameObject);
		dict.Add ("originPosition", originPosition);
		dict.Add ("targetPosition", targetPosition);
		dict.Add ("originAlpha", 1f);
		dict.Add("targetAlpha",0f);
		dict.Add("time",5f);

        // The delegates only supply the method names, so both coroutines are started by string
        // with the dictionary as their one argument. This coroutine then ends at once while the
        // two it started keep running.
        System.Func<IEnumerator,object> moveFunc = MoveCoroutine;
        System.Func<IEnumerator,object> alphaFunc = AlphaCoroutine;

		this.StartCoroutine (moveFunc.Method.Name, dict);
		this.StartCoroutine (alphaFunc.Method.Name, dict);

        yield break;
    }

    IEnumerator MoveCoroutine (object obj)
    {
        Dictionary<string,object> dict = (Dictionary<string,object>) obj;
        var go = gameObject;
        // Without a gameObject entry, the coroutine moves this panel itself.
        if (dict.ContainsKey("gameObject")){
            go = (GameObject)dict["gameObject"];
        }

        var originPos = go.transform.localPosition;
        var targetPos = (Vector3)dict["targetPosition"];
        var time = (float)dict["time"];
        var moveTransform = go.transform;

        Debug.Log (originPos);
        if (dict.ContainsKey ("originPosition")) {
            originPos = (Vector3)dict["originPosition"];
            Debug.Log(originPos);

        }

        var direction = targetPos - originPos;


        float distance = direction.magnitude;
        // Speed spreads the whole path over the given time, so 100 units over 5 seconds is 20
        // units per second. The loop stops once the summed step lengths pass the distance, and the
        // final line removes any overshoot.
        float speed = distance / time;

        float accumDistance = 0;

        direction = direction.normalized;

        go.transform.localPosition = originPos;

        Debug.Log (originPos);
        Debug.Log (targetPos);
        while(true){
            var deltaPos = direction * speed * Time.deltaTime;
            moveTransform.localPosition += deltaPos;
            accumDistance += deltaPos.magnitude;
            if (accumDistance > distance){
                break;
            }
            yield return null;
        }

        moveTransform.localPosition = targetPos;

    }

    IEnumerator AlphaCoroutine (object obj)
    {
        Dictionary<string,object> dict = (Dictionary<string,object>) obj;
        var rect = GetComponent<UIRect> ();
        if (dict.ContainsKey("gameObject")){
            rect = ((GameObject)dict["gameObject"]).GetComponent<UIRect>();
        }

        float originAlpha = rect.alpha;
        float targetAlpha = (float) dict ["targetAlpha"];
        float time = (float)dict["time"];
        if (dict.ContainsKey ("originAlpha"))
            originAlpha = (float)dict ["originAlpha"];
        float totalAlpha = originAlpha - targetAlpha;
        totalAlpha = Mathf.Abs (totalAlpha);
        // Here time is the length of this fade itself, so 1 to 0 over 5 seconds is 0.2 alpha per
        // second.
        float speed = totalAlpha / time;


        float direction = 1;
        if (originAlpha > targetAlpha) {
            direction = -1;
        }

        float accumAlpha = 0;
        // Alpha is reset to the start value first, so a label given originAlpha 1 fades from 1
        // even if an earlier fade had lowered it.
        rect.alpha = originAlpha;

        while (true){
	        	
	        float deltaAlpha = Time.deltaTime * speed;
            accumAlpha += deltaAlpha;
            
	        deltaAlpha = deltaAlpha * direction;
	        rect.alpha += deltaAlpha;
            if (accumAlpha > totalAlpha){
            	break;
            }
            
            yield return null;
        }

        rect.alpha = targetAlpha;
    }
}
