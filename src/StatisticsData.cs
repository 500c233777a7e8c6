/*
 * Serializable summary of score and kill statistics; Set copies only the best kill count from a
 * ScoreData and leaves every other field unchanged.
 */
using UnityEngine;

[System.Serializable]
public class StatisticsData {

	//歷史單局最高分
	public int maxScore;
	//上一場中的分數
	public int lastScore;
	//總分
	public int accumScore;

	//最佳連續擊破數
	public int killBest;
	//總連續擊破數
	public int killTotal;
	//平均連續擊破數
	public int killAverage;

	public StatisticsData() {
		maxScore = 0;
		lastScore = 0;
		accumScore = 0;

		killBest = 0;
		killTotal = 0;
		killAverage = 0;
	}

	public void Set(ScoreData scoreData){

		killBest = scoreData.maxKill;

	}


}
