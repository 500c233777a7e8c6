/*
 * An AI rocket that flies alongside the player. Notification handlers place it, pick its mesh and
 * hp, and switch it to Fly. Each frame in Fly it picks a time pitch from how far it is from the
 * player and rerolls the thresholds that AutoMove uses to switch thrust. It then steers and asks
 * for a support pickup every 30 distance units. A flying RocketPlayer that touches it takes one hp
 * away, shrinks it in proportion to the hp left and makes it post Damaged or Captured; obstacles
 * are reported and destroyed. Awake registers the handlers and indexes body's children by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RocketBot : Rocket
{
	public EnemyData enemyData;


	/// <summary>
	/// Keys are the names of body's direct children; Dictionary.Add throws if two children share a
	/// name.
	/// </summary>
	public Dictionary<string, GameObject> enemyObjectDict = new Dictionary<string, GameObject>();
	public GameObject enabledEnemyObject;
	public Mesh enabledMesh;
	public Texture enabledTexture;

	public int enemyObjectCount;

	/// <summary>
	/// Slope thresholds for AutoMove, rerolled each second by CheckSensibility.
	/// </summary>
	public float sensibility = 2;
	public float riseValue = 2.0f;

	public float pitch = 1.0f;
	/// <summary>
	/// A value other than 1 overrides the computed pitch; PitchUp holds it at 2 after a hit.
	/// </summary>
	public float forcePitch = 1.0f;

	public float modeTime = 0;

	protected bool isAccel = false;

	private float maxDistanceX = 2500;

	/// <summary>
	/// Computed from totalDistance, the full path length, and never below zero: at 3000 it returns
	/// 0.
	/// </summary>
	public float remainDistanceX
	{
		get{
			float distance = maxDistanceX - totalDistance;
			distance = Mathf.Max(0, distance);
			return distance;
		}
	}

	public bool isDead = false;
	/// <summary>
	/// Sets maxhp too, so the hp/maxhp scale ratio starts at 1.
	/// </summary>
	public int InitHP
	{
		set
		{
			hp = value;
			maxhp = hp;
		}
	}

    public int maxhp = 1;
    public int hp = 1;
	public int score = 0;
	
	public float accumDistance = 0.0f;
	
	public float distanceBetween = 0;
    private RocketPlayer player;
	
	private CameraController cameraController;
	
    private void Awake()
    {
        for (int i = 0; i < body.transform.childCount; i++)
        {
            Transform child = body.transform.GetChild(i);
            enemyObjectDict.Add(child.name, child.gameObject);
        }

        NotificationCenter notiCenter = SceneSingleton<NotificationCenter>.Instance;
        notiCenter.AddObserver(On_BotFly, Message.BotFly);
		notiCenter.AddObserver(On_Opening_Animation_End, Message.Opening_Animation_End);
        notiCenter.AddObserver(On_OpeningPanel_Count_End, Message.OpeningPanel_Count_End);

        notiCenter.AddObserver(On_CharacterManager_Create_Enemy, Message.CharacterManager_Create_Enemy);
    }
    
    // Use this for initialization
    private void Start()
    {
		isImmortal = true;
		modeTime = 2.0f;
        player = SceneSingleton<GameManager>.Instance.player;
        cameraController = SceneSingleton<CameraController>.Instance;
    }
    
    // Update is called once per frame
    private void Update()
    {
        if (state == RocketState.Fly)
        {
            UpdateFly();
        }
    }
    
    /// <summary>
    /// While the bot is off camera, it runs at double time when more than 100 units behind the
    /// player and at half time when more than 150 ahead, so it drifts back toward the player.
    /// </summary>
    protected virtual void UpdateFly()
    {
		distanceBetween = (player.transform.localPosition - transform.localPosition).magnitude / GameUtility.distanceRevision;

		if (cameraController.isBotInCamera == false)
		{
			if (transform.localPosition.x < player.transform.localPosition.x && distanceBetween > 100) 
			{
				pitch = 2;
			}
			else if (transform.localPosition.x > player.transform.localPosition.x && distanceBetween > 150) 
			{
				pitch = 0.5f;
			}
			else
			{
				pitch = 1;
			}
		}
		else
		{
			pitch = 1;
		}

		if (forcePitch != 1)
		{
			pitch = forcePitch;
		}

        // Thresholds are rerolled before AutoMove reads them, and Steer uses the isAccel that
        // AutoMove just set.
        CheckSensibility();
		AutoMove(sensibility, riseValue); 
		Steer(isAccel, pitch);

		accumDistance += this.deltaDistance;
		// Setting the counter to 0 drops any distance past 30.
		if (accumDistance > 30.0f)
		{
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary.Add("localPosition", transform.localPosition);
            dictionary.Add("objectName", "SupportAdv");
            SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.LevelSet_PutSupport, dictionary);
            accumDistance = 0;
        }
    }
    
    /// <summary>
    /// Once more than a second has built up in the inherited accumTime, draws a new sensibility
    /// from 0.01 to 2. Values above 1 are raised to the sixth power (1.5 gives about 11.4) and
    /// values below 1 to the fourth root (0.16 gives about 0.63), which pushes it away from 1.
    /// </summary>
    private void CheckSensibility()
    {
        accumTime += GameUtility.deltaTime;

        if (accumTime > 1.0f)
        {
            sensibility = Random.Range(0.01f, 2.0f);

			if (sensibility > 1)
			{
				sensibility = sensibility * sensibility * sensibility * sensibility * sensibility * sensibility;
			}
			else
			{
				sensibility = Mathf.Sqrt(sensibility);
				sensibility = Mathf.Sqrt(sensibility);
			}


            accumTime = 0;
            riseValue = Random.Range(0.1f, 4.0f);
        }

        // The height rule runs every frame and replaces the random riseValue: near the ground
        // thrust starts at the slightest dive, and high up only at a steep one.
        if (transform.localPosition.y < 200)
        {
            riseValue = 0.1f;
        }
        else if (transform.localPosition.y > 1000)
        {
            riseValue = 10.0f;
        }
    }
    
    /// <summary>
    /// Switches thrust with hysteresis. A left-facing heading always thrusts. While thrusting, it
    /// stops once the climb slope dir.y/dir.x is above sValue; while coasting, it starts once the
    /// dive slope is above sValue*rValue. Example: sValue 1 stops at a 45 degree climb, and rValue
    /// 0.1 starts again at a dive of about 5.7 degrees.
    /// </summary>
    private void AutoMove(float sValue, float rValue)
    {
        Vector3 dir = body.transform.right;

        if (dir.x <= 0)
        {
            isAccel = true;
        }
        else
        {
            if (isAccel)
            {
                if ((dir.y > 0) && (dir.y > dir.x * sValue))
                {
                    isAccel = false;
                }
            }
            else
            {
                if ((dir.y < 0) && (-dir.y > dir.x * sValue * rValue))
                {
                    isAccel = true;
                }
            }
        }
    }

    protected void ApplyScale()
    {
        // Scale tracks remaining health: hp 1 of 3 shrinks the bot to 0.33.
        float per = (float)hp / (float)maxhp;

        Dictionary<string, object> dictionary = new Dictionary<string, object> ();
        dictionary ["targetScale"] = per;
        dictionary ["time"] = 0.2f;
        StartCoroutine("ScaleCoroutine", dictionary);
    }
    
    /// <summary>
    /// With no player the bot is parked at (-500,-500). Otherwise, unless the userInfo has an
    /// "ememyPosition" entry, it starts 300 to the right of the player at y -500 with the velocity
    /// that was sent. Either way it enters Fly.
    /// </summary>
    private void On_BotFly(Notification notification)
    {
        RocketPlayer player = (RocketPlayer)notification.userInfo["player"];

        if (player == null)
        {
            transform.localPosition = new Vector3(-500, -500, 0);
            velocity = new Vector3(1000, 1000);
        }
        else
        {
            if (notification.userInfo.Contains("ememyPosition") == false)
            {
                Vector3 pos = player.transform.localPosition;
                pos.x += 300;
                pos.y = -500;
                pos.z = 0;
                transform.localPosition = pos;

                velocity = (Vector3)notification.userInfo["velocity"];
            }
        }
        state = RocketState.Fly;
    }

    /// <summary>
    /// Sets the world position, not the local one that steering moves.
    /// </summary>
    protected virtual void On_Opening_Animation_End(Notification notification)
    {
        Vector3 enemyPosition = (Vector3)notification.userInfo["enemyPosition"];
        transform.position = enemyPosition;
		velocity = new Vector3 (1000, 100, 0);
    }

    /// <summary>
    /// hp is set even when meshName matches no child; in that case the old mesh stays shown and the
    /// scale is not reapplied.
    /// </summary>
    protected virtual void On_CharacterManager_Create_Enemy(Notification notification)
    {
       EnemyData enemyData = (EnemyData)notification.userInfo["enemyData"];
		this.enemyData = enemyData;
        InitHP = enemyData.hp;
        
        if (enemyObjectDict.ContainsKey(enemyData.meshName))
        {
            GameObject obj = enemyObjectDict[enemyData.meshName];
            
            if (enabledEnemyObject != null)
            {
                enabledEnemyObject.SetActive(false);
            }
            
            obj.SetActive(true);
            enabledEnemyObject = obj;
            enabledMesh = obj.GetComponentInChildren<MeshFilter>().mesh;
            enabledTexture = obj.GetComponentInChildren<Renderer>().material.mainTexture;
            ApplyScale();
        }
    }

    protected virtual void On_OpeningPanel_Count_End(Notification notification)
    {
        state = RocketState.Fly;
	}

    /// <summary>
    /// Hits only count while the player is in Fly. The dictionary records the bot's pose and look
    /// so that observers can build an effect; RocketPlayer's Captured and Damaged handlers give it
    /// a new spell of immunity.
    /// </summary>
    private void OnTriggerEnter(Collider col)
    {
        RocketPlayer player = col.GetComponent<RocketPlayer>();
        
        if (player != null)
        {
            if (player.state == RocketState.Fly)
            {
                hp -= 1;
                
                Dictionary<string, object> dictionary = new Dictionary<string, object>();
                dictionary.Add("rocketBot", this);
                dictionary.Add("position", transform.position);
                dictionary.Add("scale", transform.localScale);
                dictionary.Add("rotation", body.transform.rotation);
                dictionary.Add("mesh", enabledMesh);
                dictionary.Add("texture", enabledTexture);
				dictionary.Add("enemyData", enemyData);
                
                if (hp <= 0)
                {
					// Reset clears the distance counters before the bot is marked Dead.
					Reset ();
                    state = RocketState.Dead;
                    SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.RocketBot_Captured, dictionary);
                }
                else
                {
                    ApplyScale();
                    SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.RocketBot_Damaged, dictionary);

					StartCoroutine ("PitchUp");
                }
            }
        }
        else if (col.name == "Obstacle")
        {
            Obstacle obstacle = col.GetComponent<Obstacle>();
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            dictionary.Add("obstacle", obstacle);
            dictionary.Add("position", obstacle.transform.position);
            dictionary.Add("rocketBot", this);
            
            SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Obstacle_Bot_Enter, dictionary);
            obstacle.Destroy();
        }
    }

	/// <summary>
	/// Holds forcePitch at 2 for grade/3*2 seconds, so a grade 3 bot flies at double time for 2
	/// seconds after a hit.
	/// </summary>
	private IEnumerator PitchUp()
	{
		float accumTime = 0;
		float maxTime = enemyData.grade / 3.0f * 2.0f;

		while (accumTime < maxTime) 
		{
			forcePitch = 2;
			accumTime += GameUtility.deltaTime;
			yield return null;
		}

		forcePitch = 1;
	}
}
