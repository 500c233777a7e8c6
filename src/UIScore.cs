/*
 * Refreshes the in-game counters from ScoreManager every frame, with the shown score counting up
 * toward the real score.
 */
using UnityEngine;

public class UIScore : MonoBehaviour {

	public UILabel score;

	public UILabel combo;

	public UILabel worm;

	public UILabel bug;

	public UILabel coin;

	public float currentScore;

	ScoreManager scoreManager;

	void Start()
	{
		scoreManager = SceneSingleton<ScoreManager>.Instance;
	}

	void Update()
	{
		// The shown score rises by the remaining gap per unit of time, with a floor of 50, and is
		// clamped at the real score. For example, a gap of 1000 adds about 16.7 when deltaTime is
		// 1/60.
		float deltaScore = scoreManager.score - currentScore;
		if(deltaScore < 50f)
			deltaScore = 50f;

		currentScore += GameUtility.deltaTime * deltaScore;
		if(currentScore > scoreManager.score)
			currentScore = scoreManager.score;

		score.text = string.Format("Score : {0:N0} byte ", currentScore);
		worm.text = scoreManager.wormCount.ToString();
		combo.text = scoreManager.combo.ToString();
		bug.text = scoreManager.bugCount.ToString();
		coin.text = scoreManager.displayCoin.ToString();
	}
}
