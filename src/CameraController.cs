/*
 * Keeps the game camera following a target each frame and tracks whether the player and bot are on
 * screen. Start caches the screen size and takes the player and bot from GameManager, and Update
 * then refreshes the viewport flags and places the camera. Damage and capture notifications
 * registered in Awake set a shake timer that UpdateGameCamera counts down.
 */
using UnityEngine;
using Flow;

public class CameraController : SceneSingleton<CameraController> { 
	public UIRoot uiRoot;
	public Camera gameCamera;
	public UICamera uiCamera;
	public GameObject target;

	//時間
	public float accumTime;

	private float shakeTime;

	//カメラのサイズ
	public float activeWidth;
	public float activeHeight;
	public float halfActiveWidth;

	//カメラのターゲットとするシーン内のオブジェクト
	//自機
	public RocketPlayer player;
	//ボット
	public RocketBot bot;

	private float screenTargetX = 0.25f;
	private float screenTargetY = 0.5f;
	
	//これらはビューポート座標のことか
	public Vector3 playerViewport;
	public Vector3 botViewport;
	public bool isPlayerInCamera;
	public bool isBotInCamera;

	void Awake () {
		NotificationCenter ncenter = SceneSingleton<NotificationCenter>.Instance;
		ncenter.AddObserver(CameraShake, Message.RocketPlayer_Damaged);
		ncenter.AddObserver(CameraShake2, Message.RocketBot_Damaged);		
		ncenter.AddObserver(CameraShake2, Message.RocketBot_Captured);		
		ncenter.AddObserver(CameraShake2, Message.TutorialBot_RocketPlayer_Enter);		
	}
	// Use this for initialization
	void Start () {
		uiRoot = FindObjectOfType<UIRoot>();
		//取得した
		player = SceneSingleton<GameManager>.Instance.player;
		bot = SceneSingleton<GameManager>.Instance.bot;
		//カメラのサイズ
		activeHeight = gameCamera.pixelHeight;
		activeWidth = gameCamera.pixelWidth;
		// Cached once because camera placement needs half the width every frame.
		halfActiveWidth = activeWidth / 2;
	}
	
	// Update is called once per frame
	void Update () {
		accumTime += GameUtility.deltaTime;

		UpdateViewportData();
		UpdateGameCamera();
	}
	private void UpdateViewportData () {
		//カメラから見たビューポート座標を求める
		playerViewport = gameCamera.WorldToViewportPoint(player.transform.position);
		botViewport = gameCamera.WorldToViewportPoint(bot.transform.position);
		// Both flags reset every frame and become true only when the viewport point lies within 0
		// to 1 on both axes.
		isPlayerInCamera = isBotInCamera = false;
		//自機登場前（つまり、スタート地点）に、
		//カメラ越しに自機の座標を求めて、そのビューポート座標が
		//正しく設定されていれば、isPlayerInCameraはtrueになるよ
		if (playerViewport.x >= 0 && playerViewport.x <= 1 && playerViewport.y >= 0 && playerViewport.y <= 1) {
			isPlayerInCamera = true;
		}
		if (botViewport.x >= 0 && botViewport.x <= 1 && botViewport.y >= 0 && botViewport.y <= 1) {
			isBotInCamera = true;
		}
	}
	private void UpdateGameCamera () {
		//左下が0,0
		Vector3 targetPosition = target.transform.localPosition;
		Vector3 cameraPosition = gameCamera.transform.localPosition;

		//画面の高さによって、横幅をどれだけ拡大するかを決める
		float max = 2f;
		float min = 1f;
		float value = min + targetPosition.y/1200f;
		if (value < min) {
			value = min;
		}
		else if (value > max) {
			value = max;
		}

		// Offsets the camera from the target by half the width minus 30%; with width 1000 and
		// target x 100, camera x = 100 + 500 - 300 = 300.
		cameraPosition.x = targetPosition.x + halfActiveWidth;
		cameraPosition.x -= activeWidth*0.3f;
		cameraPosition.y = targetPosition.y;
		// Clamping to zero keeps the camera from moving below or left of the origin.
		if (cameraPosition.y < 0) {
			cameraPosition.y = 0;
		}
		if (cameraPosition.x < 0) {
			cameraPosition.x = 0;
		}

		if (shakeTime > 0) {
			// Horizontal jitter of up to 40 units that oscillates with the remaining time; the
			// timer may end slightly below zero, which simply stops the shake.
			cameraPosition.x += Mathf.Sin(shakeTime*100)*10*4;
			shakeTime -= GameUtility.deltaTime;
		}

		gameCamera.transform.localPosition = cameraPosition;

	}
	/// <summary>
	/// Player damage shakes for 0.4 seconds of GameUtility time, while the bot events use the
	/// shorter 0.16.
	/// </summary>
	private void CameraShake (Notification notification) {
		shakeTime = 0.4f;
	}
	private void CameraShake2 (Notification notification) {
		shakeTime = 0.16f;
	}
}
