/*
 * A scripted tutorial opponent built on RocketBot: it listens for bot-fly and enemy-create
 * messages, flies with fixed steering inputs, and drops support objects along its path. When the
 * player touches it, it posts its pose and enemy data and then deactivates itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialBot : RocketBot {
	
	void Awake(){
		var center = SceneSingleton<NotificationCenter>.Instance;
		center.AddObserver(On_BotFly, Message.BotFly);
		center.AddObserver(On_CharacterManager_Create_Enemy, Message.CharacterManager_Create_Enemy);

		enemyData = SceneSingleton<DataLoader>.Instance.EnemyDataDict["Pink Alien"];
	}

	public void FlyUp(){
		state = Rocket.RocketState.Fly;
		isAccel = true;
		// FlyDown does not reset pitch, so 0.4 stays in effect after a climb.
		pitch = 0.4f;
	}

	public void FlyDown(){
		state = Rocket.RocketState.Fly;
		isAccel = false;
	}

	protected override void UpdateFly ()
	{
		Steer(isAccel, pitch);

		accumDistance += deltaDistance;
		// Example: with deltaDistance 12 per frame, three frames reach 36, one support is posted
		// and the count restarts at 0, dropping the 6 overshoot.
		if (accumDistance > 30)
        {
			var dict = new Dictionary<string, object>();
			dict.Add("localPosition", transform.localPosition);
			dict.Add("objectName", "SupportAdv");
			SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.LevelSet_PutSupport, dict);
			accumDistance = 0f;
		}
	}

	void OnTriggerEnter(Collider col){
		RocketPlayer player = col.GetComponent<RocketPlayer>();
		if(player != null)
        {
			var dict = new Dictionary<string, object>();
			dict.Add("tutorialBot", this);
			dict.Add("position", transform.position);
			dict.Add("scale", transform.localScale);
			dict.Add("rotation", body.transform.rotation);
			dict.Add("enemyData", enemyData);

			SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.TutorialBot_RocketPlayer_Enter, dict);

			// Deactivating the object stops further trigger and update calls on it.
			gameObject.SetActive(false);

		}
	}

	void On_BotFly(Notification notification)
    {
		RocketPlayer player = (RocketPlayer)notification.userInfo["player"];

		// With no player, the bot starts far down-left and is launched diagonally up-right.
		if(player == null){
			transform.localPosition = new Vector3(-500f, -500f, 0f);
			velocity = new Vector3(1000f, 1000f, 0f);
		} else {

			// The key is checked as spelled; when present, position and velocity are left as they
			// are.
			if (!notification.userInfo.Contains("ememyPosition"))
            {
				Vector3 pos = player.transform.localPosition;
				pos.x += 300;
				pos.y = -500;
				pos.z = 0;
				transform.localPosition = pos;

				// velocity from tutorialbot astReent
				velocity = (Vector3)notification.userInfo["velocity"];

			}
		}

		state = Rocket.RocketState.Fly;
	}

	override protected void On_CharacterManager_Create_Enemy(Notification notification){
		// after AT, the new enemy will be a new Game Object.
		// change mesh & texture
		EnemyData data = SceneSingleton<DataLoader>.Instance.EnemyDataDict["pink"];
		enemyData = data;

		InitHP = data.hp;

		// disable origin enemy object
		if(enemyObjectDict.ContainsKey(data.meshName))
        {
			// activate game object
			var obj = enemyObjectDict[data.meshName];
			// The old model is hidden first, and the new one's mesh and texture are stored before
			// ApplyScale runs.
			if(enabledEnemyObject != null)
				enabledEnemyObject.SetActive(false);
			obj.SetActive(true);
			
			// store it as enabled
			enabledEnemyObject = obj;
			// get new mesh & texutre
			enabledMesh = obj.GetComponentInChildren<MeshFilter>().mesh;
			enabledTexture = obj.GetComponentInChildren<Renderer>().material.mainTexture;

			ApplyScale();
		}
	}
}
