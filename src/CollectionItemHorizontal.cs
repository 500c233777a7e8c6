/*
 * Adds grade stars and a capture-count label to the collection item, filled after the base Set has
 * run.
 */
using UnityEngine;

public class CollectionItemHorizontal : CollectionItem
{
	public UISprite[] starSprites;

    public UILabel captureCountLabel;

    public override void Set (EnemyData enemyData, UserData userData)
	{
		base.Set (enemyData, userData);

        SetStar(enemyData.grade);

        // captureCount comes from the base Set and is assigned even when that method returned
        // early for a missing sprite.
        captureCountLabel.text = captureCount.ToString();
	}

    void SetStar(int count)
    {
        // Every case centers the visible stars on x 284. Grade 1 shows only the middle star at
        // 284; grade 2 shifts the row right by 10, so its two stars sit at 274 and 294; grade 3
        // shows all three at 264, 284 and 304. Any other grade leaves the stars as they were.
        if (count == 1)
        {
            starSprites[0].transform.localPosition = new Vector3(264, 0, 0);
            starSprites[1].transform.localPosition = new Vector3(284, 0, 0);
            starSprites[2].transform.localPosition = new Vector3(304, 0, 0);

            starSprites[0].alpha = 0;
            starSprites[1].alpha = 1;
            starSprites[2].alpha = 0;
        }

        if (count == 2)
        {
            starSprites[0].transform.localPosition = new Vector3(274, 0, 0);
            starSprites[1].transform.localPosition = new Vector3(294, 0, 0);
            starSprites[2].transform.localPosition = new Vector3(314, 0, 0);
            
            starSprites[0].alpha = 1;
            starSprites[1].alpha = 1;
            starSprites[2].alpha = 0;
        }

        if (count == 3)
        {
            starSprites[0].transform.localPosition = new Vector3(264, 0, 0);
            starSprites[1].transform.localPosition = new Vector3(284, 0, 0);
            starSprites[2].transform.localPosition = new Vector3(304, 0, 0);
            
            starSprites[0].alpha = 1;
            starSprites[1].alpha = 1;
            starSprites[2].alpha = 1;
        }
    }
}
