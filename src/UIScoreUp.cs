/*
 * Flashes "Power Up!" in white when a rocket bot is captured, and "Power Down!" in red when the
 * player is damaged. Each message puts the label back at its start position and restarts a timer.
 * Update moves the label up or down at 50 units per unit of GameUtility.deltaTime, and disables it
 * once more than one second has passed.
 */
using UnityEngine;

public class UIScoreUp : MonoBehaviour {

	public UILabel[] scores;

	public UILabel multipleLabel;

	public RocketPlayer player;

	public float multipleTime;
	public int multipleDirection = 1;
	Vector3 multipleLabelPosition;
	
	void Awake()
	{
		var notificationCenter = SceneSingleton<NotificationCenter>.Instance;
		notificationCenter.AddObserver(MultipleUp, Message.RocketBot_Captured);
		notificationCenter.AddObserver(MultipleDown, Message.RocketPlayer_Damaged);
	}

	void Start()
	{
		foreach (var score in scores) {
			score.transform.localPosition = Vector3.one;
		}
		
		player = SceneSingleton<GameManager>.Instance.player;
		// The start position is captured once, so every flash begins from the same place.
		multipleLabelPosition = multipleLabel.transform.localPosition;
	}
	
	void Update()
	{
		multipleTime += Time.deltaTime; 
		
		// The label keeps moving after it is disabled. ShowMultipleLabel restores its position
		// each time it is shown again.
		multipleLabel.transform.localPosition += Vector3.up * GameUtility.deltaTime * multipleDirection * 50f;
		if(multipleTime > 1f)
			multipleLabel.enabled = false;
	}

	void ScoreUp(Notification notification)
	{
	}

	void MultipleUp(Notification notification)
	{
		multipleLabel.text = "Power Up!";
		multipleDirection = 1;
		multipleLabel.color = Color.white;
		ShowMultipleLabel();
	}
	
	void MultipleDown(Notification notification)
	{
		multipleLabel.text = "Power Down!";
		multipleDirection = -1;
		multipleLabel.color = Color.red;
		ShowMultipleLabel();
	}

	void ShowMultipleLabel()
	{
		multipleLabel.enabled = true;
		multipleLabel.transform.localPosition = multipleLabelPosition;
		multipleTime = 0f;
	}
}
