using UnityEngine;

public class TargetTracker : SceneSingleton<TargetTracker> {

	public RocketBot bot;
	public RocketPlayer player;
	public UICamera uiCamera;
	public Camera gameCamera;
	public UISprite aimSprite;
	public UISprite targetSprite;
	public UILabel distanceLabel;

	private float diplayValue = 80f;

	private UISprite sprite;
	private UIRoot root;
	private CameraController cameraController;
	// luckily, our game's orientation is fixed.
	private int screenHeight;
	private int screenWidth;
	private int halfHeight; // intead of /2 in calculating actual position
	private int halfWidth;  // intead of /2 in calculating actual position

	public Vector3 playerViewport;
	public Vector3 botViewport;

	private EnemyData enemyData;
    public bool isPlayerInCamera;
    public bool isBotInCamera;

	void Awake(){
		var center = SceneSingleton<NotificationCenter>.Instance;

		center.AddObserver(On_CharacterManager_Enemy_Create,Message.CharacterManager_Create_Enemy);
        center.AddObserver(On_RocketPlayer_ReachBottom, Message.RocketPlayer_ReachBottom);

        aimSprite.enabled = false;
        targetSprite.enabled = false;
        
    }

	void Start(){
		sprite = GetComponent<UISprite>();
		root = FindObjectOfType<UIRoot>();
		cameraController = SceneSingleton<CameraController>.Instance;
		screenHeight = root.activeHeight;
		screenWidth = (int)(gameCamera.aspect * root.activeHeight);
		halfHeight = screenHeight / 2;
		halfWidth = screenWidth / 2;
		// sprite height 80 / 2
		halfHeight -= 40;

	}

	void Update(){
		if(bot == null)
			return;

		if(player == null)
			return;

		if(enemyData == null || player.state != Rocket.RocketState.Fly){
			aimSprite.enabled = false;
			targetSprite.enabled = false;
			return;
		}

		// when player / target is out of the screen,
		// the arrow will be adjusted with the shortest displacement

		// get target and player viewport (0 ~ 1)
		playerViewport = gameCamera.WorldToViewportPoint(player.transform.position);
		botViewport = gameCamera.WorldToViewportPoint(bot.transform.position);

        
        isPlayerInCamera = false;
        isBotInCamera = false;

        if (playerViewport.x >= 0 && playerViewport.x <= 1 &&
            playerViewport.y >= 0 && playerViewport.y <= 1)
        {
            isPlayerInCamera = true;
        }

        if (botViewport.x >= 0 && botViewport.x <= 1 &&
            botViewport.y >= 0 && botViewport.y <= 1)
        {
            isBotInCamera = true;
        }


		// Both points are viewport coordinates (0 to 1), so this direction is in viewport space,
		// not world space; it feeds the arrow's rotation and the edge clamp.
		Vector3 dirFromPlayerToBot = botViewport - playerViewport;
		Vector3 pos = playerViewport - Vector3.one * 0.5f; // from middle

		// UI extents in UIRoot units; with an orthographic size of 1 this is activeHeight tall,
		// and width follows the game camera aspect.
		float height = root.activeHeight * uiCamera.GetComponent<Camera>().orthographicSize;
		float width = height * uiCamera.GetComponent<Camera>().aspect;
		pos.x *= width;
		pos.y *= height;
		// move the arrow a little toward the bot
		// place z-axis here
		pos.z = 100f;

		dirFromPlayerToBot = dirFromPlayerToBot.normalized;
		// Pushes the marker 120 UI units from the player toward the bot so it does not sit on the
		// player's rocket.
		pos += dirFromPlayerToBot * 120;
		
		// Rotates the arrow's parent so its up axis points at the bot; this happens before the
		// on-screen branch, so the rotation updates even while the arrow is hidden.
		aimSprite.transform.parent.up = dirFromPlayerToBot;

        

		// if the bot is on the screen,
		// always show it, not arrow (aimSprite is arrow)
		if (isBotInCamera)
        {
			aimSprite.enabled = false;
			targetSprite.enabled = false;
            distanceLabel.enabled = true;


            pos = botViewport - Vector3.one * 0.5f; // from middle
			pos.x *= width;
			pos.y *= height;
			// place z-axis here
			pos.z = 100f;

		} 
        else 
        {
			aimSprite.enabled = true;
			targetSprite.enabled = true;
            distanceLabel.enabled = true;

			// getting the nearest border
			// divden by zero?
			if(dirFromPlayerToBot.x == 0)
				dirFromPlayerToBot.x = 0.0000001f;
			if(dirFromPlayerToBot.y == 0)
				dirFromPlayerToBot.y = 0.0000001f;
			
			float gradientY = Mathf.Abs(dirFromPlayerToBot.y); // abs y is navigator in bot's view
			float gradientX = Mathf.Abs(dirFromPlayerToBot.x); // abs x is navigator in bot's view

			// steepper slope, closer to y(up / down border)
			if(gradientY > gradientX) // nearer to up or down border
			{
				// gradientY / y is just the sign of y, so this adds halfHeight toward the top or
				// bottom border and then clamps to it.
				pos.y += halfHeight * gradientY / dirFromPlayerToBot.y;
				// halfHeight already excludes half the 80-unit sprite, so the marker stays fully
				// on screen.
				pos.y = Mathf.Min(pos.y, halfHeight);
				pos.y = Mathf.Max(pos.y, -halfHeight);

				// Adds the x step along the same direction for the new y, e.g. direction (0.5,
				// 0.87) with pos.y at 200 gives about +115 in x.
				pos.x += pos.y * dirFromPlayerToBot.x / dirFromPlayerToBot.y;
				pos.x = Mathf.Min(pos.x, halfWidth);
				pos.x = Mathf.Max(pos.x, -halfWidth);

			} else {
				pos.x += halfWidth * gradientX / dirFromPlayerToBot.x;
				pos.x = Mathf.Min(pos.x, halfWidth);
				pos.x = Mathf.Max(pos.x, -halfWidth);
				
				pos.y += pos.x * dirFromPlayerToBot.y / dirFromPlayerToBot.x;
				pos.y = Mathf.Min(pos.y, halfHeight);
				pos.y = Mathf.Max(pos.y, -halfHeight);	
			}
		}

        // An off-screen player leaves only the target icon; the arrow and distance are hidden even
        // when the bot is visible.
        if (!isPlayerInCamera)
        {
            aimSprite.enabled = false;
            distanceLabel.enabled = false;
        }

		// update the position
		transform.localPosition = pos;

		Vector3 posOfBot = bot.transform.localPosition;
		Vector3 posOfPlayer = player.transform.localPosition;
		Vector3 vetorBetweenTwo = posOfBot - posOfPlayer;

		// Colour bands: above 300 red, 201 to 300 yellow, 300 itself yellow, 200 and below green.
		if (bot.distanceBetween > 300)
        {
			aimSprite.color = Color.red;
		} else if (bot.distanceBetween > 200) {
			aimSprite.color = Color.yellow;
		} else {
			aimSprite.color = Color.green;
		}

		int dis = (int)bot.remainDistanceX;
		distanceLabel.text = dis.ToString() + "m";
		// Truncation to int means 499.9 shows as 499m and turns red.
		if (dis < 500)
        {
			distanceLabel.color = Color.red;
        } else {
			// white
			distanceLabel.color = new Color(1f, 1f, 1f, 1f);
		}
	}

	void On_CharacterManager_Enemy_Create(Notification notification){
		enemyData = (EnemyData)notification.userInfo["enemyData"];
		targetSprite.spriteName = enemyData.collectResource;
		targetSprite.MakePixelPerfect();
	}

    void On_RocketPlayer_ReachBottom(Notification notification)
    {
        targetSprite.enabled = false;
        aimSprite.enabled = false;
    }

    /// <summary>
    /// Is not registered with the notification center in Awake.
    /// </summary>
    void On_Player_Fly(Notification notification)
    {

        targetSprite.enabled = true;
        aimSprite.enabled = true;
    }
}
