/*
 * Holds the score values and the growth, speed and health tuning numbers for play. It is
 * serializable so it can be filled from data, and the constructor supplies the defaults.
 */
using UnityEngine;

[System.Serializable]
public class ScoreBalanceData {

	public int bugScore;
	public int wormScore;
	public int errorScore;

	public float scaleDown;
	public float scaleUp;

	public float maxPlayerScale;
	public float playerAddSpeed;

	public float wormCaptureHp;
	public float hpDecreseValue;
	public float hpDecreseAddPer10Sec;

	public ScoreBalanceData()
	{
		bugScore = 1;
		errorScore = 32;
		wormScore = 128;
		
		scaleDown = 0.05f;
		scaleUp = 0.05f;
		
		maxPlayerScale = 20;
		playerAddSpeed = 16;

		wormCaptureHp = 30;

		hpDecreseValue = 16;
		hpDecreseAddPer10Sec = 0.1f;
	}
}
