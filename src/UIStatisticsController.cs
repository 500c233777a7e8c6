/*
 * Loads the four score records from PlayerPrefs. If the stored today record comes from a day
 * before GameUtility.DayCount, it is replaced with a new record for the current day and saved.
 * Start shows the all-time and today best, total and average kill counts. The back button loads
 * the Result scene.
 */
using UnityEngine;

public class UIStatisticsController : MonoBehaviour {

	public ScoreData scoreData;
	public ScoreData allTimeScoreData;
	public ScoreData lastScoreData;
	public ScoreData todayScoreData;
	public StatisticsData statisticsData;

	public UILabel allTimeKillBestLabel;
	public UILabel allTimeKillTotalLabel;
	public UILabel allTimeKillAverageLabel;
	public UILabel todayKillBestLabel;
	public UILabel todayKillTotalLabel;
	public UILabel todayKillAverageLabel;

	void Awake()
	{
		scoreData = GameUtility.LoadFromPlayerPrefs<ScoreData>("scoreData");
		allTimeScoreData = GameUtility.LoadFromPlayerPrefs<ScoreData>("allTimeScoreData");
		lastScoreData = GameUtility.LoadFromPlayerPrefs<ScoreData>("lastScoreData");
		todayScoreData = GameUtility.LoadFromPlayerPrefs<ScoreData>("todayScoreData");

		int dayCount = GameUtility.DayCount;

		// For example, a stored dayCount of 11 with DayCount 12 swaps in a new ScoreData stamped
		// 12, so today's labels start from a new record.
		if(todayScoreData.dayCount < dayCount)
		{
			todayScoreData = new ScoreData();
			todayScoreData.dayCount = dayCount;
			GameUtility.SaveToPlayerPrefs(todayScoreData, "todayScoreData");
		}

	}

	void Start()
	{
		allTimeKillBestLabel.text = allTimeScoreData.maxKill.ToString();
		allTimeKillTotalLabel.text = allTimeScoreData.accumKill.ToString();
		allTimeKillAverageLabel.text = allTimeScoreData.Averagekill.ToString();

		todayKillBestLabel.text = todayScoreData.maxKill.ToString();
		todayKillTotalLabel.text = todayScoreData.accumKill.ToString();
		todayKillAverageLabel.text = todayScoreData.Averagekill.ToString();
	}

	void Update()
	{
	}

	public void OnBackToResultButtonClicked()
	{
		Application.LoadLevel("Result");
	}
}
