/*
 * Builds the result panel's text from UIResultController's score records. Each time the panel is
 * enabled, it fills a template with the current score, best score and coins, and places the result
 * share label just below it. When the statistics update is posted, it fills a second template with
 * all-time and today statistics, stacks that label and its share label below the result block, and
 * scrolls the view up by their combined height.
 */
using UnityEngine;
using System.Collections;

public class UIResultPanel : MonoBehaviour {

	public UIDragScrollView dragScrollView;

	public UILabel resultLabel;
	public UILabel statisticsLabel;
	public UILabel resultShareLabel;
	public UILabel statisticsShareLabel;

	BoxCollider boxCollider;

	/// <summary>
	/// Each #name# placeholder is swapped with String.Replace. A placeholder with no matching
	/// Replace call stays in the text as written.
	/// </summary>
	string resultTemplateString = "- Cursor Result -\n" +
		"--------------\n" +
			"1. Score : #score#\n" +
			"2. Best Score : #bestScore#\n" +
			"--------------\n" +
			"3. Coin : #coin#\n";

	string statisticsTemplateString = " - Statistics - \n" +
		"- All Time ----------\n" +
			"1. MaxScore : #allTimeMaxScore#\n" +
			"2. AverageScore : #allTimeAverageScore#\n" +
			"- Today -------------- \n" +
			"1. MaxScore : #todayMaxScore#\n" +
			"2. AverageScore : #todayAverageScore#\n" +
			"-----------------------";

	void Awake()
	{
		boxCollider = dragScrollView.GetComponent<BoxCollider>();

		var notificationCenter = SceneSingleton<NotificationCenter>.Instance;
		notificationCenter.AddObserver(On_UIResultController_Statistics_Updated, Message.UIResultController_Statistics_Updated);
	}

	void OnEnable()
	{
		var allTimeScoreData = SceneSingleton<UIResultController>.Instance.allTimeScoreData;

		var scoreData = SceneSingleton<UIResultController>.Instance.scoreData;

		string resultString = resultTemplateString;
		resultString = resultString.Replace("#score#", GetResultByteString(scoreData.currentScore));
		resultString = resultString.Replace("#bestScore#", GetResultByteString(allTimeScoreData.maxScore));
		resultString = resultString.Replace("#coin#", scoreData.currentCoin.ToString());

		resultLabel.text = resultString;

		// Labels stack downward in local space: each one is placed at the previous label's y minus
		// that label's height. For example, a result label at y 0 with height 120 puts the share
		// label at y -120.
		var position = resultLabel.transform.localPosition;

		position.y -= resultLabel.height;
		resultShareLabel.transform.localPosition = position;
	}

	/// <summary>
	/// Same formatting as the score share text, but without the exclamation mark. For example, 512
	/// gives "512 Bytes".
	/// </summary>
	string GetResultByteString(long score)
	{
		if (score >= 1024L)
		{
			return string.Format("{0:N0} Bytes ({1})", score, GameUtility.GetByte(score));
		}
		else
		{
			return string.Format("{0:N0} Bytes", score);
		}
	}
	
	void On_UIResultController_Statistics_Updated(Notification notification)
	{
		var allTimeScoreData = SceneSingleton<UIResultController>.Instance.allTimeScoreData;
		var todayScoreData = SceneSingleton<UIResultController>.Instance.todayScoreData;
		
		string statisticsString = statisticsTemplateString;
		statisticsString = statisticsString.Replace("#allTimeMaxScore#", GetResultByteString(allTimeScoreData.maxScore));
		statisticsString = statisticsString.Replace("#allTimeAverageScore#", GetResultByteString(allTimeScoreData.AverageScore));
		statisticsString = statisticsString.Replace("#todayMaxScore#", GetResultByteString(todayScoreData.maxScore));
		statisticsString = statisticsString.Replace("#todayAverageScore#", GetResultByteString(todayScoreData.AverageScore));

		statisticsLabel.text = statisticsString;

		// Continues the stack: statistics goes under the result share label, and the statistics
		// share label goes under statistics.
		var position = resultShareLabel.transform.localPosition;
		
		position.y -= resultShareLabel.height;
		statisticsLabel.gameObject.SetActive(true);
		statisticsLabel.transform.localPosition = position;
		
		position.y -= statisticsLabel.height;
		statisticsShareLabel.gameObject.SetActive(true);
		statisticsShareLabel.transform.localPosition = position;

		// The combined height is passed boxed as an int, to match the cast in
		// ResultScrollCoroutine.
		StartCoroutine("ResultScrollCoroutine", statisticsLabel.height + statisticsShareLabel.height);
	}

	/// <summary>
	/// Scrolls up by about upSize over 0.3 s, since -Vector3.down points up. Each frame moves
	/// upSize*deltaTime/0.3. The last frame can push accumTime past 0.3, so the total can slightly
	/// exceed upSize.
	/// </summary>
	IEnumerator ResultScrollCoroutine(object obj)
	{
		var upSize = (int) obj;
		var accumTime = 0f;
		var moveTime = 0.3f;
		while (accumTime < moveTime) {
			dragScrollView.scrollView.MoveRelative (-Vector3.down * upSize * Time.deltaTime / moveTime);
			accumTime += Time.deltaTime;
			yield return null;
		}
	}

	public void OnResultShareButtonClicked()
	{
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Sound_Button_Clicked);
	}

	public void OnStatisticsShareButtonClicked()
	{
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Sound_Button_Clicked);
	}
}
