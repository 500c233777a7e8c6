/*
 * Serializable record of per-game results. For score, combo, kill, coin and bug it keeps the
 * current, previous, best and summed values, plus a play count. The public SetData overloads chain
 * downward: the five-argument one records bugs, the four-argument one records coins, and both end
 * in the private one, which records score, combo and kill and counts the play.
 */
using UnityEngine;

[System.Serializable]
public class ScoreData {

	//玩遊戲次數
	public int dayCount;
	public int playCount;

	public long maxScore;
	public long lastScore;
	public long currentScore;
	public long accumScore;

	public int maxCombo;
	public int lastCombo;
	public int currentCombo;
	public int accumCombo;

	public int maxKill;
	public int lastKill;
	public int currentKill;
	public int accumKill;

	public int maxCoin;
	public int lastCoin;
	public int currentCoin;
	public int accumCoin;

	public int maxBug;
	public int lastBug;
	public int currentBug;
	public int accumBug;


	public ScoreData(){
		
		dayCount = 0;
		playCount = 0;
		maxScore = 0;
		lastScore = 0;
		currentScore = 0;
		accumScore = 0;
		maxCombo = 0;
		lastCombo = 0;
		currentCombo = 0;
		accumCombo = 0;
		maxKill = 0;
		lastKill = 0;
		currentKill = 0;
		accumKill = 0;
		maxCoin = 0;
		lastCoin = 0;
		currentCoin = 0;
		accumCoin = 0;
		maxBug = 0;
		lastBug = 0;
		currentBug = 0;
		accumBug = 0;

	}

	private void SetData (long score, int combo, int kill ){
		// Reached exactly once per public SetData call, so playCount counts games whichever
		// overload is used.
		playCount ++;

		// The current values become last before the new ones overwrite them.
		lastScore = currentScore;
		lastCombo = currentCombo;
		lastKill = currentKill;

		currentScore = score;
		currentCombo = combo;
		currentKill = kill;
		
		accumScore += score;
		accumCombo += combo;
		accumKill += kill;
		
		if (maxScore < currentScore){
			maxScore = currentScore;
		}
		
		if (maxCombo < currentCombo){
			maxCombo = currentCombo;
		}
		
		if (maxKill < currentKill){
			maxKill = currentKill;
		}


	}

	public void SetData (long score, int combo, int kill, int coin){

		lastCoin = currentCoin;

		currentCoin = coin;
		accumCoin += coin;

		if (maxCoin <= currentCoin){
			maxCoin = currentCoin;
		}

		SetData(score, combo, kill);

	}

	public void SetData(long score, int combo, int kill, int coin, int bug){

		lastBug = currentBug;

		currentBug = bug;

		accumBug += bug;
		if (maxBug <= currentBug){
			maxBug = currentBug;
		}

		SetData(score, combo, kill, coin);

	}
	
	
	public int Averagekill{
		get{
			if (playCount ==0){
				return 0;
			}
			// Integer division truncates: 25 kills over 4 games gives 6, and with no games the
			// average is 0.
			return accumKill/playCount;
		}
	}
	
	public long AverageScore{
		get{
			if (playCount == 0){
				return 0;
			}
			return accumScore/playCount;
		}
	}
}
