/*
 * Runs the gacha screen: it builds a weighted pool of character names, charges coins, and
 * sequences animations, white fades and unlock bookkeeping. Awake registers for the two
 * animation-end notifications and builds the pool. The play button deducts the price and starts
 * the mouse-box animation. When the gacha-open animation ends, ShowWhiteCoroutine fades to white,
 * draws via Gacha, fades back and shows the play-this and retry buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GachaPanel : MonoBehaviour {
	/// <summary>
	/// Coin cost of one draw, shown on the price label and sent with the start, not-enough and
	/// coin-use events.
	/// </summary>
	public static int GACHA_PRICE = 1000;
	private UserData userData;
	public UISprite gachaButton;
	public UISprite playThisButton;
	public UISprite whiteSprite;
	public UILabel gachaPriceLabel;
	public UIButton closeButton;
	public GameObject blockRaycast;
	public UIButton retryButton;
	public GameObject gacha;
	public Animator gachaAnimator;
	public GameObject showNewCursor;
	public PlayerGoodsListData playerGoodsListData;
	/// <summary>
	/// Result of the latest draw: null until Gacha runs, cleared on enable and disable, and read by
	/// OnPlayThisButtonClicked.
	/// </summary>
	public PlayerGoodsData playerGoodsDataFromGacha = null;
	/// <summary>
	/// Draw pool in which each name appears once per unit of its crane weight, so the duplicates
	/// are the weighting.
	/// </summary>
	public List<string> playerNameList;

	void Awake()
	{
		NotificationCenter notificationCenter = SceneSingleton<NotificationCenter>.Instance;
		notificationCenter.AddObserver(new NotificationCenter.Observer(On_GachaAnimation_GachaOpenAnimation_End), Message.GachaAnimation_GachaOpenAnimation_End, null);
		notificationCenter.AddObserver(new NotificationCenter.Observer(On_GachaAnimation_MouseBoxOpenAnimation_End), Message.GachaAnimation_MouseBoxOpenAnimation_End, null);
		// Both data sets must be fetched before CreateGachaMachine, which reads
		// playerGoodsListData.
		userData = SceneSingleton<DataLoader>.Instance.UserData;
		playerGoodsListData = SceneSingleton<DataLoader>.Instance.PlayerGoodsListData;

		CreateGachaMachine();
		gachaPriceLabel.text = GACHA_PRICE.ToString();
	}

	void OnEnable()
	{
		gacha.SetActive(true);
		gachaAnimator.gameObject.SetActive(true);
		gachaButton.gameObject.SetActive(false);
		playThisButton.gameObject.SetActive(false);
		retryButton.gameObject.SetActive(false);
		blockRaycast.SetActive(false);
		playerGoodsDataFromGacha = null;

		Dictionary<string, object> notiDict = new Dictionary<string, object>();
		notiDict.Add("name", name);
		notiDict.Add("gameObject", gameObject);
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.GachaPanel_Enabled, notiDict);

		// Removes the previous draw's model. Destroy takes effect at frame end, so childCount does
		// not shrink during the loop.
		for(int i=0; i<showNewCursor.transform.childCount; i++)
		{
			Destroy(showNewCursor.transform.GetChild(i).gameObject);
		}

		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("originAlpha", 1.0f);
		dict.Add("targetAlpha", 0.0f);
		dict.Add("time", 1.0f);
		dict.Add("gameObject", whiteSprite.gameObject);
		StartCoroutine("AlphaCoroutine", dict);

		Debug.Log("      GachaPanel Enabled!!");
	}

	void OnDisable()
	{
		if(gacha!=null)
		{
			gacha.SetActive(false);
		}
		if(gachaAnimator != null)
		{
			gachaAnimator.gameObject.SetActive(false);
		}
		playerGoodsDataFromGacha = null;

		if(SceneSingleton<NotificationCenter>.Instance != null)
		{
			Dictionary<string, object> notiDict = new Dictionary<string, object>();
			notiDict.Add("name", name);
			notiDict.Add("gameObject", gameObject);
			SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.GachaPanel_Disabled, notiDict);
		}
	}

	void CreateGachaMachine()
	{
		playerNameList = new List<string>();
		
		for(int i=0; i<playerGoodsListData.playerGoodsDataList.Count; i++)
		{
			PlayerGoodsData playerGoodsData = playerGoodsListData.playerGoodsDataList[i];
			
			// An unlockType of the form "crane:N" adds the name N times. For example "crane:3"
			// beside one "crane:1" item is drawn 3 times in 4. Other formats are skipped, and a
			// non-integer N makes int.Parse throw.
			string[] strParse = playerGoodsData.unlockType.Split(new char[]{':'});
			
			if(strParse.Length == 2 && strParse[0] == "crane")
			{
				int unlockCount = int.Parse(strParse[1]);
				
				for(int j=0; j<unlockCount; j++)
				{
					playerNameList.Add(playerGoodsData.name);
				}
			}
		}
	}

	PlayerGoodsData GetPlayerGoodsDataFromGachaMachine()
	{
		// Integer Random.Range excludes the max, so every pool entry can be picked. An empty pool
		// makes the list index throw.
		int index = Random.Range(0, playerNameList.Count);

		return playerGoodsListData[playerNameList[index]];
	}

	void Gacha()
	{
		playerGoodsDataFromGacha = GetPlayerGoodsDataFromGachaMachine();
		// Read before any unlock, so the notification tells whether the character was already
		// owned.
		bool containsPlayerName = userData.ContainsPlayer(playerGoodsDataFromGacha.name);

		Dictionary<string, object> notiDict = new Dictionary<string, object>();
		notiDict.Add("playerGoodsData", playerGoodsDataFromGacha);
		notiDict.Add("contains", containsPlayerName);
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.GachaPanel_Gacha_Finish, notiDict);

		gachaAnimator.gameObject.SetActive(false);
		showNewCursor.SetActive(true);

		// Loads the model from Resources/PlayerPrefabs by meshName. If it is missing, the method
		// returns before the unlock is recorded or any analytics event is logged.
		GameObject playerPrefab = (GameObject)Resources.Load("PlayerPrefabs/" + playerGoodsDataFromGacha.meshName);
		if(playerPrefab == null)
		{
			Debug.LogError( string.Format("no PlayerPrefabs exist [{0}]", playerGoodsDataFromGacha.meshName) );
			return;
		}

		GameObject playerObject = Instantiate(playerPrefab);
		// Zero offset and unit scale place the model at the cursor's position and size.
		playerObject.transform.parent = showNewCursor.transform;
		playerObject.transform.localPosition = Vector3.zero;
		playerObject.transform.localScale = Vector3.one;

		//for the first time
		if(!userData.ContainsPlayer(playerGoodsDataFromGacha.name))
		{
			// Adds and saves the new character, then posts UserData_Modified and
			// NewCharacter_Unlocked. NewCharacter_Unlocked carries the same draw payload.
			userData.CreatePlayerData(playerGoodsDataFromGacha);
			SceneSingleton<DataLoader>.Instance.SaveUserData();

			SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.UserData_Modified);
			SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.NewCharacter_Unlocked, notiDict);

			if ( SceneSingleton<GoogleAnalytics>.Instance != null )
			{
				GoogleAnalytics analytics = SceneSingleton<GoogleAnalytics>.Instance;
				
				// LogEvent(category, action, label, value)  
				analytics.LogEvent( "character", "unlock", playerGoodsDataFromGacha.name, 1L );
				
				// The label comes from the current size of playerDataDict, e.g. 5 entries give
				// "character5".
				string characterCount = "character" + userData.playerDataDict.Count.ToString();
				analytics.LogEvent( "character", "unlockcount", characterCount, 1L );
				analytics.LogEvent( "gacha", "get", "new", 1L );
			}
		}
		else
		{
			if ( SceneSingleton<GoogleAnalytics>.Instance != null )
			{
				GoogleAnalytics analytics = SceneSingleton<GoogleAnalytics>.Instance;				
				analytics.LogEvent( "gacha", "get", "old", 1L );
			}
		}

		// Coin use is logged for every draw that gets this far, new or duplicate.
		if ( SceneSingleton<GoogleAnalytics>.Instance )
		{	
			GoogleAnalytics analytics = SceneSingleton<GoogleAnalytics>.Instance;
			analytics.LogEvent( "coin", "use", "gacha", GACHA_PRICE );
		}
	}

	public void OnGatchaPanelCloseButtonClicked()
	{
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Sound_Button_Clicked);

		gameObject.SetActive(false);
	}

	public void OnPlayGatchaButtonClicked()
	{
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Sound_Button_Clicked);

		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("gachaPrice", GACHA_PRICE);

		// Coins are deducted before the animation. blockRaycast stays on until ShowWhiteCoroutine
		// turns it off after the reveal.
		if ( userData.coin >= GACHA_PRICE )
		{
			blockRaycast.SetActive(true);
			gachaAnimator.Play("Mouse_Box2");
			gachaButton.gameObject.SetActive(false);
			userData.coin -= GACHA_PRICE;
			SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.GachaPanel_Gacha_Start, param);
		}
		else
		{
			SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.GachaPanel_Gacha_NotEnough, param);
		}
	}

	public void OnPlayThisButtonClicked()
	{
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Sound_Button_Clicked);

		// The play-this button appears only after a draw, so playerGoodsDataFromGacha is set when
		// this runs.
		userData.SetSelectPlayerName(playerGoodsDataFromGacha.name);
		SceneSingleton<DataLoader>.Instance.SaveUserData();
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.LoadLevel_Default);
	}

	public void OnRetryButtonClicked()
	{
		// Retry reuses the enable-time reset. It hides the buttons, clears the result, destroys
		// the old model and fades the overlay out.
		OnEnable();
	}

	void On_GachaAnimation_MouseBoxOpenAnimation_End(Notification notification)
	{
		gachaButton.gameObject.SetActive(true);
	}

	void On_GachaAnimation_GachaOpenAnimation_End(Notification notification)
	{
		StartCoroutine("ShowWhiteCoroutine");
	}

	IEnumerator ShowWhiteCoroutine()
	{
		// Close is hidden for the whole reveal and comes back two seconds after the result buttons
		// appear.
		if(closeButton != null)	closeButton.gameObject.SetActive(false);

		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("originAlpha", 0.0f);
		dict.Add("targetAlpha", 1.0f);
		dict.Add("time", 0.1f);
		dict.Add("gameObject", whiteSprite.gameObject);
		
		// Waits for the 0.1-second fade to white, so the model swap in Gacha happens behind the
		// opaque overlay.
		yield return StartCoroutine("AlphaCoroutine", dict);
		
		Gacha();
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.GachaPanel_White_FadeIn);
		
		yield return new WaitForSeconds(1); // it means gacha opend time
		
		dict["originAlpha"] = 1.0f;
		dict["targetAlpha"] = 0.0f;
		dict["time"] = 1.0f;
		// Not awaited, so the one-second fade-out runs while the result buttons are enabled.
		StartCoroutine("AlphaCoroutine", dict);
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.GachaPanel_White_FadeOut);
		
		blockRaycast.SetActive(false);
		playThisButton.gameObject.SetActive(true);
		retryButton.gameObject.SetActive(true);
		
		yield return new WaitForSeconds(2);
		
		if(closeButton != null)	closeButton.gameObject.SetActive(true);
	}

	/// <summary>
	/// Expects targetAlpha and time, with optional gameObject and originAlpha. Without gameObject
	/// it fades this object's UIRect, and without originAlpha it starts from the current alpha.
	/// </summary>
	IEnumerator AlphaCoroutine(object obj)
	{
		Dictionary<string, object> dict = (Dictionary<string, object>)obj;

		UIRect rect = GetComponent<UIRect>();
		
		if(dict.ContainsKey("gameObject"))
		{
			rect = ((GameObject)dict["gameObject"]).GetComponent<UIRect>();
		}

		float originAlpha = rect.alpha;
		float targetAlpha = (float)dict["targetAlpha"];
		float time = (float)dict["time"];

		if(dict.ContainsKey("originAlpha"))
		{
			originAlpha = (float)dict["originAlpha"];
		}

		float totalAlpha = originAlpha - targetAlpha;
		totalAlpha = Mathf.Abs(totalAlpha);
		
		// Alpha change per second. For example, 1 to 0 over 1 second gives speed 1 and direction
		// -1.
		float speed = totalAlpha / time;
		
		float direction = 1.0f;
		if(originAlpha > targetAlpha)	direction = -1.0f;
		
		float accumAlpha = 0.0f;
		
		rect.alpha = originAlpha;
		
		while(true)
		{
			float deltaAlpha = Time.deltaTime * speed;
			accumAlpha = accumAlpha + deltaAlpha;			
			deltaAlpha = deltaAlpha * direction;			
			rect.alpha = rect.alpha + deltaAlpha;
			
			// The last frame's step overshoots slightly, so the assignment after the loop snaps
			// alpha to the exact target.
			if(accumAlpha > totalAlpha)	break;
			
			yield return null;
		}
		
		rect.alpha = targetAlpha;
	}
}
