/*
 * The player-controlled rocket. While in Fly, holding mouse button 0 steers it unless
 * forceCancelInput is set; in any other state input is cancelled and particle emission stops. The
 * end of the opening countdown scales it in and starts the hp drain, the fall check, a timed
 * immunity and a one-second input lock. Supports heal it and speed it up, obstacles hurt it unless
 * it is immortal, and touching a bot gives it another spell of immunity. Coroutines are started by
 * name, so each StopCoroutine/StartCoroutine pair restarts one instead of running two.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RocketPlayer : Rocket
{
	private bool keyInput = false;
	/// <summary>
	/// When the input changes, accumTime is reset, so it counts time since the last press or
	/// release.
	/// </summary>
	private bool pastKeyInput = false;

	/// <summary>
	/// CheckHp keeps this between 0 and maxhp; HPCoroutine drains it without that clamp until it
	/// reaches zero.
	/// </summary>
	public float hp = 100;
    public float maxhp = 100;
    public ParticleSystem particleSystem;

    float immortalTime = 0;
    /// <summary>
    /// Hp drained per second, raised by hpDecreseAddPer10Sec after each 10 seconds of flight.
    /// </summary>
    public float decreaseValue = 0;

    public float hpDecreseAddPer10Sec = 0;
    public float decreaseTime;
    
	/// <summary>
	/// Set whenever the rocket is out of Fly and cleared only when ForceCancelInput finishes.
	/// </summary>
	public bool forceCancelInput = false;
	
	private void Awake()
    {
        NotificationCenter notiCenter = SceneSingleton<NotificationCenter>.Instance;
        notiCenter.AddObserver(PlayerFlyAtBuilder, Message.Builder_StateChange);

        notiCenter.AddObserver(On_Obstacle_Player_Enter, Message.Obstacle_Player_Enter);
        notiCenter.AddObserver(On_Support_RocketPlayer_Enter, Message.Support_RocketPlayer_Enter);

        notiCenter.AddObserver(On_RocketBot_Captured, Message.RocketBot_Captured);
        notiCenter.AddObserver(On_RocketBot_Damaged, Message.RocketBot_Damaged);

        notiCenter.AddObserver(On_ScoreManager_ComboUp, Message.ScoreManager_ComboUp);
        notiCenter.AddObserver(On_ScoreManager_ComboDown, Message.ScoreManager_ComboDown);

        notiCenter.AddObserver(On_OpeningPanel_Count_Start, Message.OpeningPanel_Count_Start);
        notiCenter.AddObserver(On_OpeningPanel_Count_One, Message.OpeningPanel_Count_End);

        SelectPlayer();
	}
	
	// Use this for initialization
	private void Start()
    {
		hp = maxhp;
        decreaseValue = SceneSingleton<ScoreManager>.Instance.balanceData.hpDecreseValue;
	}
	
	// Update is called once per frame
	private void Update()
    {
        // accumTime is also advanced in UpdateFly, so in Fly it grows by two frame times each
        // frame.
        accumTime += GameUtility.deltaTime;
        
        if (state == RocketState.Fly)
        {
			UpdateFly();

        }
        else
        {
			forceCancelInput = true;
            particleSystem.enableEmission = false;
        }
	}
	
	public void UpdateFly()
    {
        accumTime += GameUtility.deltaTime;
        decreaseTime += GameUtility.deltaTime;
        keyInput = Input.GetMouseButton(0) && !forceCancelInput;
        
        if (keyInput != pastKeyInput)
        {
            pastKeyInput = keyInput;
            accumTime = 0;
        }

        // With no hp the input is dropped, so the rocket can only dive or loop.
        if (hp <= 0)
        {
            keyInput = false;
        }

		Steer (keyInput);

        // Example: a rate of 5 with 1 added each time reaches 8 after 30 seconds of flight.
        if (decreaseTime > 10)
        {
            decreaseValue += hpDecreseAddPer10Sec;
            decreaseTime = 0;
        }
	}
	
	/// <summary>
	/// In the "Default" scene it uses the last selected goods; in other scenes it uses the "rocket"
	/// entry. The prefab is loaded from Resources under "PlayerPrefabs/" and falls back to
	/// "cursor_default" if none is found, then it is placed under body with zero offset and unit
	/// scale.
	/// </summary>
	private void SelectPlayer()
    {
        PlayerGoodsData goodsData = null;
        
        if (Application.loadedLevelName == "Default")
        {
            goodsData = SceneSingleton<DataLoader>.Instance.LastSelectedPlayerGoodsData;
        }
        else
        {
            goodsData = SceneSingleton<DataLoader>.Instance.PlayerGoodsListData.GetPlayerGoodsDataByName("rocket");
        }
        
        string meshName = goodsData.meshName;
        GameObject prefab = (GameObject)Resources.Load("PlayerPrefabs/" + goodsData.meshName);
        
        if (prefab == null)
        {
            prefab = (GameObject)Resources.Load("PlayerPrefabs/" + "cursor_default");
        }
        
        GameObject bodyObject = Instantiate(prefab);
        bodyObject.transform.parent = body.transform;
        bodyObject.transform.localPosition = Vector3.zero;
        bodyObject.transform.localScale = Vector3.one;
    }
    
    /// <summary>
    /// Example: hp 95 plus 10 with maxhp 100 gives 100.
    /// </summary>
    private void CheckHp(float add)
    {
        hp += add;
        
        if (hp <= 0)
        {
            hp = 0;
        }
        else if (hp > maxhp)
        {
            hp = maxhp;
        }
    }

    /// <summary>
    /// Growth compounds per combo, (1+scaleUp)^combo, and is capped at maxPlayerScale: a scaleUp of
    /// 0.1 with combo 3 gives 1.331. Any running scale is stopped first, so the latest combo wins.
    /// </summary>
    private float ApplyScale()
    {
        int combo = SceneSingleton<ScoreManager>.Instance.combo;
        
        float scaleValue = SceneSingleton<ScoreManager>.Instance.balanceData.scaleUp;
        float targetScale = 1.0f;
        
        for (int i = 0; i < combo; i++)
        {
            targetScale += targetScale * scaleValue;
        }
        
        float maxPlayerScale = SceneSingleton<ScoreManager>.Instance.balanceData.maxPlayerScale;
        
        if (targetScale >= maxPlayerScale)
        {
            targetScale = maxPlayerScale;
        }

        Dictionary<string, object> dictionary = new Dictionary<string, object> ();
        dictionary ["targetScale"] = targetScale;
        dictionary ["time"] = 0.1f;
        StopCoroutine("ScaleCoroutine");
        StartCoroutine("ScaleCoroutine", dictionary);

        return targetScale;
    }

    /// <summary>
    /// The state is not changed here; the rocket gets full hp and the fixed relaunch velocity.
    /// </summary>
    public void SetContinue()
    {
        hp = maxhp;
        velocity = CONTINUE_VELOCITY;
    }
	
	/// <summary>
	/// Objects are matched by GameObject name. This object's own handlers, registered in Awake,
	/// observe the Support and Obstacle messages it posts here.
	/// </summary>
	private void OnTriggerEnter(Collider col)
	{
		if (col.name == "Support" || col.name == "SupportAdv")
        {
			Support support = col.GetComponent<Support>();
            
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            dictionary.Add("support", support);
            dictionary.Add("position", support.transform.position);
            dictionary.Add("rotation", support.transform.rotation);
            dictionary.Add("scale", support.transform.localScale);
            dictionary.Add("player", this);
            
            SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Support_RocketPlayer_Enter, dictionary);
            support.Destroy();
        }
        else if (col.name == "BitEffect")
        {
            SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.BitEffect_RocketPlayer_Enter);
            GameObjectPool.Destroy(col.gameObject);
        }
        else if (col.name == "CoinEffect")
        {
            SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.CoinEffect_RocketPalyer_Enter);
            GameObjectPool.Destroy(col.gameObject);
        }
        else if (col.name == "Obstacle")
        {
            Obstacle obstacle = col.GetComponent<Obstacle>();
            
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            dictionary.Add("obstacle", obstacle);
            dictionary.Add("position", obstacle.transform.position);
            dictionary.Add("player", this);
            
            SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Obstacle_Player_Enter, dictionary);
            obstacle.Destroy();
        }
    }

    /// <summary>
    /// After one second it checks every frame for local y at or below -500. It then posts the
    /// position, stops every coroutine on this component (drain, immunity, scaling) and marks the
    /// rocket Dead.
    /// </summary>
    private IEnumerator ReachBottomCheckCoroutine()
    {
        Transform tempTransform = transform;

        yield return new WaitForSeconds (1.0f);
        
        while (true)
        {
            if (tempTransform.localPosition.y <= -500)
            {
                break;
            }
            
            yield return null;
        }
        
        Dictionary<string, object> userInfo = new Dictionary<string, object>();
        userInfo.Add("position", tempTransform.position);
        SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.RocketPlayer_ReachBottom, userInfo);
        StopAllCoroutines();
        state = RocketState.Dead;
    }
    
    /// <summary>
    /// Emission stays on while the drain is paused for immunity; On_Support_RocketPlayer_Enter
    /// reads it as a sign that the drain is still active.
    /// </summary>
    private IEnumerator HPCoroutine()
    {
        particleSystem.enableEmission = true;
        hpDecreseAddPer10Sec = SceneSingleton<ScoreManager>.Instance.balanceData.hpDecreseAddPer10Sec;
        float accumTime = 0.0f;
        
        while (true)
        {
            hp -= decreaseValue * GameUtility.deltaTime;
            
            if (hp <= 0)
            {
                break;
            }
            
            yield return null;
        }
        
        // The drain ends only when hp runs out, and UpdateFly then drops the input.
        particleSystem.enableEmission = false;
        hp = 0;
        SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.RocketPlayer_NotEnoughHP);
    }
    
    /// <summary>
    /// Lasts a little over 3 seconds, since the loop runs while accum is at or below 3; it then
    /// restarts the drain, which its callers stopped.
    /// </summary>
    private IEnumerator ImmortalCoroutine()
    {
        isImmortal = true;
        SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.RocketPlayer_Immortal_Start);
        float accum = 0;
        
        while (accum <= 3)
        {
            accum += GameUtility.deltaTime;
            yield return null;
        }
        
        isImmortal = false;
        SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.RocketPlayer_Immortal_Finish);
        
        StopCoroutine("HPCoroutine");
        StartCoroutine("HPCoroutine");
    }
    
    /// <summary>
    /// For one second the input is blocked and forceFlip is cleared every frame, and any leftward
    /// velocity is replaced by CONTINUE_VELOCITY so the rocket climbs to the right.
    /// </summary>
    private IEnumerator ForceCancelInput()
    {
        forceCancelInput = true;
        keyInput = false;
        pastKeyInput = false;
        forceFlip = false;

        float accumTime = 0;
        
        while (accumTime < 1.0f)
        {
			if (velocity.x <= 0)
			{
				velocity = CONTINUE_VELOCITY;
			}

			forceFlip = false;

            accumTime += GameUtility.deltaTime;
            yield return null;
        }
        
        forceCancelInput = false;
    }
    
    public void On_Obstacle_Player_Enter(Notification notification)
    {
        if (isImmortal)
        {
            return;
        }
        
        Obstacle obstacle = (Obstacle)notification.userInfo["obstacle"];
        
        if (obstacle != null)
        {
            // The obstacle's damageValue is subtracted, and the result is clamped at zero.
            CheckHp(-obstacle.damageValue);
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            dictionary.Add("position", transform.position);
            SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.RocketPlayer_Damaged, dictionary);
        }
    }
    
    public void On_Support_RocketPlayer_Enter(Notification notification)
    {
        Support support = (Support)notification.userInfo["support"];
        
        if (support != null)
        {
            CheckHp(support.supportValue);
            
            float accelValue = SceneSingleton<ScoreManager>.Instance.balanceData.playerAddSpeed;
            
            // The speed gain is along the current direction of travel.
            velocity += velocity.normalized * accelValue; 
            
            if (hp > 0)
            {
                // The drain is only restarted when emission is off, which means it ran out or
                // never started. A support taken during immunity does not start it early.
                if (particleSystem.enableEmission == false)
                {
                    StopCoroutine("HPCoroutine");
                    StartCoroutine("HPCoroutine");
                }
            }
        }
    }
    
    private void On_OpeningPanel_Count_One(Notification notification)
    {
        // Stops anything still running from an earlier round before growing the rocket from scale
        // 0 to 1 over half a second.
        StopAllCoroutines();
        transform.localScale = Vector3.zero;
        
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("targetScale", 1.0f);
        dictionary.Add("time", 0.5f);
        StartCoroutine("ScaleCoroutine", dictionary);
        
        StartCoroutine("HPCoroutine");
        
        StartCoroutine("ReachBottomCheckCoroutine");
        // As the other callers do, the drain is stopped for the immunity, which restarts it.
        StopCoroutine("HPCoroutine");
        StartCoroutine("ImmortalCoroutine");
        StartCoroutine("ForceCancelInput");
        state = RocketState.Fly;
    }
    
    private void PlayerDead(Notification notification)
    {
        state = RocketState.Dead;
        hp = 0;
    }
    
    private void PlayerNormal(Notification notification)
    {
        hp = maxhp;
        transform.localPosition = new Vector3(-500, -400, 0);
        state = RocketState.Normal;
    }
    
    /// <summary>
    /// The builder state arrives boxed as an int and is cast through int to the enum. Fly places
    /// and launches the rocket; any other state sets Normal, which makes Update cancel the input.
    /// </summary>
    private void PlayerFlyAtBuilder(Notification notification)
    {
        BuilderManager.BuilderState builderState = (BuilderManager.BuilderState)(int)notification.userInfo["builderState"];
        
        if (builderState == BuilderManager.BuilderState.Fly)
        {
            state = RocketState.Fly;
            Vector3 startPosition = (Vector3)notification.userInfo["startPosition"];
			velocity = (Vector3)notification.userInfo["startVelocity"];
            transform.localPosition = startPosition;
        }
        else
        {
			state = RocketState.Normal;
        }
    }
    
    private void On_RocketBot_Captured(Notification notification)
    {
        // Heals by wormCaptureHp, then pauses the drain and restarts immunity, which turns the
        // drain back on when it ends.
        float captureValue = SceneSingleton<ScoreManager>.Instance.balanceData.wormCaptureHp;
        CheckHp(captureValue);
        StopCoroutine("HPCoroutine");
        StopCoroutine("ImmortalCoroutine");
        StartCoroutine("ImmortalCoroutine");
    }
    
    private void On_RocketBot_Damaged(Notification notification)
    {
        StopCoroutine("HPCoroutine");
        StopCoroutine("ImmortalCoroutine");
        StartCoroutine("ImmortalCoroutine");
    }
    
    private void On_ScoreManager_ComboUp(Notification notification)
    {
        // Both combo changes recompute the scale from the current combo count.
        ApplyScale();
    }
    
    private void On_ScoreManager_ComboDown(Notification notification)
    {
        ApplyScale();
    }

    private void On_OpeningPanel_Count_Start(Notification notification)
    {
        // Hides the player until the count ends and it is scaled back up.
        transform.localScale = Vector3.zero;	
    }
}
