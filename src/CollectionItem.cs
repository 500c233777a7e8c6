/*
 * Shows one enemy in the collection list. Captured enemies get their sprite, their name and, if
 * listed in userData.newEnemyNameList, a new tag; uncaptured ones get a black silhouette and
 * "???". Clicking a non-blank item posts CollectionItem_Clicked with itself, remembers the name in
 * PlayerPrefs and clears the new tag once, saving user data.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CollectionItem : MonoBehaviour
{
	public EnemyData enemyData;
	public UISprite enemySprite;

	public UILabel nameLabel;

	/// <summary>
	/// Set by SetBlank; a blank item ignores clicks.
	/// </summary>
	public bool isBlank;
    public int captureCount;

    public GameObject newTag;

    protected UserData userData;

	public virtual void Set(EnemyData enemyData, UserData userData)
	{
		this.enemyData = enemyData;
		this.userData = userData;

        // Read before the atlas check, so captureCount is set even when Set returns early.
        captureCount = userData.GetEnemyCaptureCount(enemyData.name);

		UISpriteData spriteData = enemySprite.atlas.GetSprite(enemyData.collectResource);

		// With the sprite missing from the atlas, only the error is logged and the item's sprite,
		// label and tag are left as they were.
		if (spriteData == null)
		{
			Debug.LogError(string.Format("SpriteName [{0}] not exist in atlas [{1}]", enemyData.collectResource, enemySprite.atlas));
			return;
		}
        
        if (captureCount > 0)
        {
            enemySprite.spriteName = enemyData.collectResource;
            nameLabel.text = enemyData.name;

            if (userData.newEnemyNameList.Contains(enemyData.name))
                newTag.SetActive(true);
            else
                newTag.SetActive(false);
        }
        else
        {
            enemySprite.spriteName = enemyData.collectResource;
            nameLabel.text = "???";
            enemySprite.color = Color.black;

            newTag.SetActive(false);
        }
	}

    public void SetBlank()
    {
        enemySprite.gameObject.SetActive(false);
        nameLabel.gameObject.SetActive(false);
        newTag.SetActive(false);
        isBlank = true;
    }

    public void OnCollectionObjectButtonClicked()
    {
        if (!isBlank)
        {
            SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Sound_Button_Clicked);

            Debug.Log(enemyData.name + "Clicked!!");
            Dictionary<string, object> userInfo = new Dictionary<string, object>();
            userInfo.Add("collectionItem", this);

            SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.CollectionItem_Clicked, userInfo);
            // CollectionPanel reads this key back as lastSelectedCollectionItemName to choose the
            // enemy it shows first.
            PlayerPrefs.SetString("lastSelectedCollectionItemName", enemyData.name);

            // An active tag marks an enemy not yet viewed, so the save and the UserData_Modified
            // post happen only on the first click after it became new.
            if (newTag.activeSelf)
            {
                newTag.SetActive(false);
                userData.newEnemyNameList.Remove(enemyData.name);

                SceneSingleton<DataLoader>.Instance.SaveUserData();
                SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.UserData_Modified);
            }
        }
    }
}
