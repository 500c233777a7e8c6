/*
 * Shows a pop-up that offers to continue the game for coins, at a price that doubles after each
 * paid continue. OnEnable reads the user's coins and fills the labels. It tints the price red when
 * the user can't afford it, and starts the grow-in animation and an Escape-key watcher. Yes
 * deducts the price, saves, logs and shrinks the panel away; No or Escape shrinks it and posts a
 * No notification; a Yes the user can't afford shakes the panel instead. Show, hide and shake are
 * chains of ScaleCoroutine or MoveCoroutine steps that share one argument dictionary, each step
 * awaited before the dictionary is rewritten.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ContinuePanel : MonoBehaviour
{
    public UILabel currentCoinLabel;
    public UILabel priceLabel;
    public int price = 100;
    public UISprite yesButtonSprite;
    public Collider yesButtonCollider;

    // 한번 계속할때마다 2배식 증가
    public int continueCount = 0;

    /// <summary>
    /// Set in OnEnable and read by OnYesButtonClicked, so the panel must have been enabled before
    /// Yes is handled.
    /// </summary>
    private UserData userData;


    public int ContinuePrice
    {
        get
        {
            // Price is price times 2 to the power continueCount: with price 100 and continueCount
            // 2 this gives 100 * 4 = 400.
            int exp = (int)Mathf.Pow(2, continueCount);
            return price * exp;
        }
    }

    void Start()
    {

    }

    void OnEnable()
    {
        userData = SceneSingleton<DataLoader>.Instance.UserData;

        int continuePrice = ContinuePrice;

        currentCoinLabel.text = userData.coin.ToString();
        priceLabel.text = continuePrice.ToString();

        // Same comparison as in OnYesButtonClicked, so a red price means Yes will shake the panel
        // instead of buying.
        if (continuePrice <= userData.coin)
        {
            priceLabel.color = Color.white;
        }
        else
        {
            priceLabel.color = Color.red;
        }

        StartCoroutine("ShowCoroutine");

        // Stopping first keeps a single watcher running if the panel is enabled again while an
        // older one is still polling.
        StopCoroutine("AndroidBackButtonCoroutine");
        StartCoroutine("AndroidBackButtonCoroutine");
    }

    void OnDisable()
    {
        // Posts only when a NotificationCenter instance can be found at disable time.
        if (SceneSingleton<NotificationCenter>.Instance != null)
        {
            Dictionary<string, object> userInfo = new Dictionary<string, object>();
            userInfo.Add("gameObject", gameObject);
            userInfo.Add("name", name);

            SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.ContinuePanel_Disabled, userInfo);
        }
    }

    public void OnNoButtonClicked()
    {
        StartCoroutine("NoCoroutine");
    }

    public void OnYesButtonClicked()
    {
        int continuePrice = ContinuePrice;

        if (continuePrice <= userData.coin)
        {
            // Posted before the coins are taken and before continueCount grows, so listeners run
            // while the panel still holds the pre-purchase state.
            SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.ContinuePanel_Yes_Clicked);

            userData.coin -= continuePrice;

            SceneSingleton<DataLoader>.Instance.SaveUserData();


            GoogleAnalytics ga = SceneSingleton<GoogleAnalytics>.Instance;
            if( ga != null )
            {
                ga.LogEvent("coin", "use", "continue", continuePrice);
                // Logged before continueCount grows, so the label carries the count this purchase
                // was priced by; the first continue logs "cointinue0".
                ga.LogEvent("continue", "use", "cointinue" + continueCount, 1);
            }


            // From here on ContinuePrice is doubled: 100 becomes 200 for the next offer.
            continueCount += 1;

            StartCoroutine("HideCoroutine");
        }
        else
        {
            // Not enough coins: nothing is spent and the panel stays open.
            StartCoroutine("ShakeCoroutine");
        }
    }

    /// <summary>
    /// Pops the panel slightly larger, then shrinks it to 0.1. It then posts No and deactivates the
    /// object, which runs OnDisable and posts the disabled notification.
    /// </summary>
    IEnumerator NoCoroutine()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();

        dict["originScale"] = 1.0f;
        dict["targetScale"] = 1.1f;
        dict["time"] = 0.1f;
        // Yielding the started coroutine waits until this scale step ends before the dictionary is
        // overwritten for the next one.
        yield return StartCoroutine("ScaleCoroutine", dict);

        dict["originScale"] = 1.1f;
        dict["targetScale"] = 0.1f;
        dict["time"] = 0.1f;
        yield return StartCoroutine("ScaleCoroutine", dict);

        SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.ContinuePanel_No_Clicked);

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Grows from 0.1 past full size to 1.1, then settles at 1; the enabled notification is posted
    /// only after the animation finishes.
    /// </summary>
    IEnumerator ShowCoroutine()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();

        dict["originScale"] = 0.1f;
        dict["targetScale"] = 1.1f;
        dict["time"] = 0.1f;
        yield return StartCoroutine("ScaleCoroutine", dict);

        dict["originScale"] = 1.1f;
        dict["targetScale"] = 1f;
        dict["time"] = 0.1f;
        yield return StartCoroutine("ScaleCoroutine", dict);

        Dictionary<string, object> userInfo = new Dictionary<string, object>();
        userInfo.Add("gameObject", gameObject);
        userInfo.Add("name", name);

        SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.ContinuePanel_Enabled, userInfo);
    }

    IEnumerator HideCoroutine()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();

        dict["originScale"] = 1f;
        dict["targetScale"] = 1.1f;
        dict["time"] = 0.1f;
        yield return StartCoroutine("ScaleCoroutine", dict);

        dict["originScale"] = 1.1f;
        dict["targetScale"] = 0.1f;
        dict["time"] = 0.1f;
        yield return StartCoroutine("ScaleCoroutine", dict);

        // Waits one more frame after the last scale step before the object is deactivated.
        yield return null;

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Targets are absolute local positions, and each leg starts where the last one ended. Starting
    /// from the origin, the legs are 30, 60, 60, 60 and 30 units long and end back at zero. The
    /// half-time first and last legs keep the speed constant: 30 units in 0.025 s equals 60 units
    /// in 0.05 s, 1200 units per second.
    /// </summary>
    IEnumerator ShakeCoroutine()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        float time = 0.05f;

        dict["targetPosition"] = Vector3.right * 30;
        dict["time"] = time / 2;
        yield return StartCoroutine("MoveCoroutine", dict);

        dict["targetPosition"] = Vector3.left * 30;
        dict["time"] = time ;
        yield return StartCoroutine("MoveCoroutine", dict);

        dict["targetPosition"] = Vector3.right * 30;
        dict["time"] = time;
        yield return StartCoroutine("MoveCoroutine", dict);

        dict["targetPosition"] = Vector3.left * 30;
        dict["time"] = time;
        yield return StartCoroutine("MoveCoroutine", dict);

        dict["targetPosition"] = Vector3.zero;
        dict["time"] = time / 2;
        yield return StartCoroutine("MoveCoroutine", dict);
    }

    /// <summary>
    /// Moves at the constant speed distance / time from originPosition, or the current local
    /// position, toward targetPosition. When the summed steps would pass the distance, the position
    /// is set exactly onto the target, so it never overshoots.
    /// </summary>
    IEnumerator MoveCoroutine(object obj)
    {
        Dictionary<string, object> dict = (Dictionary<string, object>)obj;

        GameObject go = gameObject;
        if (dict.ContainsKey("gameObject"))
        {
            go = (GameObject)dict["gameObject"];
        }

        Vector3 originPos = go.transform.localPosition;
        Vector3 targetPos = (Vector3)dict["targetPosition"];
        float time = (float)dict["time"];

        Transform moveTransform = go.transform;

        if (dict.ContainsKey("originPosition"))
        {
            originPos = (Vector3)dict["originPosition"];
        }

        Vector3 direction = targetPos - originPos;
        float distance = direction.magnitude;
        float speed = distance / time;

        float accumDistance = 0f;

        direction = direction.normalized;

        moveTransform.localPosition = originPos;

        while (true)
        {
            Vector3 deltaPos = direction * speed * Time.deltaTime;

            accumDistance += deltaPos.magnitude;

            if (accumDistance > distance)
            {
                moveTransform.localPosition = targetPos;
                break;
            }

            moveTransform.localPosition += deltaPos;
            
            yield return null;
        }
    }

    /// <summary>
    /// Changes all three scale axes at the constant rate |target - origin| / time, starting from
    /// originScale or the current x scale. It sets targetScale exactly once the accumulated change
    /// would exceed the total. Example: 0.1 to 1.1 in 0.1 s is 10 per second; at 60 frames per
    /// second each frame adds about 0.167, so around the sixth frame the total passes 1.0 and the
    /// scale becomes exactly 1.1.
    /// </summary>
    IEnumerator ScaleCoroutine(object obj)
    {
        Dictionary<string, object> dict = (Dictionary<string, object>)obj;

        float originScale = transform.localScale.x;
        float targetScale = (float)dict["targetScale"];
        float time = (float)dict["time"];

        Transform scaleTransform = transform;

        if (dict.ContainsKey("originScale"))
        {
            originScale = (float)dict["originScale"];
        }
        if (dict.ContainsKey("gameObject"))
        {
            scaleTransform = ((GameObject)dict["gameObject"]).transform;
        }

        float totalScale = originScale - targetScale;
        totalScale = Mathf.Abs(totalScale);

        float speed = totalScale / time;

        float direction = 1f;
        if (originScale > targetScale)
        {
            direction = -1f;
        }

        float accumScale = 0;
        
        // The start value is applied at once, so a scale left from an earlier animation does not
        // carry into this one.
        scaleTransform.localScale = Vector3.one * originScale;

        while (true)
        {
            float deltaScale = Time.deltaTime * speed;

            accumScale += deltaScale;

            deltaScale = deltaScale * direction;

            if (accumScale > totalScale)
            {
                scaleTransform.localScale = Vector3.one * targetScale;
                break;
            }

            Vector3 currentScale = scaleTransform.localScale;
            currentScale.x += deltaScale;
            currentScale.y += deltaScale;
            currentScale.z += deltaScale;

            scaleTransform.localScale = currentScale;

            yield return null;
        }
    }

    /// <summary>
    /// Treats an Escape key release as No and stops after the first one, so No runs once per
    /// showing.
    /// </summary>
    IEnumerator AndroidBackButtonCoroutine()
    {
        while (true)
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                OnNoButtonClicked();
                break;
            }

            yield return null;
        }
    }
}
