/*
 * Holds one panel's buttons for key navigation and answers which button lies up, down, left or
 * right of a given one. ConnectKeyButtonDatas works out those links from button positions and
 * reorders keyButtonDatas into reading order. The lookup methods read the links through a
 * dictionary keyed by button, built from keyButtonDatas on the first lookup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class EnabledPanelData
{
	public GameObject panel;
	public GameObject defaultKeyButton;
	public GameObject[] defaultKeyButtons;
	public KeyButtonData[] keyButtonDatas;
	/// <summary>
	/// Origin for SortByDistance. It must be set to the current button before each sort, because
	/// the comparer has no other way to see it.
	/// </summary>
	GameObject go;
	Dictionary<GameObject, KeyButtonData> keyButtonDataDict;
	Dictionary<string, KeyButtonData> keyButtonDataByNameDict;

	public bool Contains(GameObject button)
	{
		InitDict();
		return keyButtonDataDict.ContainsKey(button);
	}

	public bool IsScrollView
	{
		get
		{
			// True only when a panel is set and carries a UIScrollView.
			if (panel != null)
			{
				UIScrollView uiScrollView = panel.GetComponent<UIScrollView>();
				if (uiScrollView != null)
				{
					return true;
				}
			}
			return false;
		}
	}

	public GameObject Up(GameObject from)
	{
		InitDict();
		// A null or unknown button gives null rather than throwing; Down, Left and Right follow
		// the same rule.
		if (from != null && keyButtonDataDict.ContainsKey(from))
		{
			return keyButtonDataDict[from].up;
		}
		return null;
	}
	
	public GameObject Down(GameObject from)
	{
		InitDict();
		if (from != null && keyButtonDataDict.ContainsKey(from))
		{
			return keyButtonDataDict[from].down;
		}
		return null;

	}

	public GameObject Left(GameObject from)
	{
		InitDict();
		if (from != null && keyButtonDataDict.ContainsKey(from))
		{
			return keyButtonDataDict[from].left;
		}
		return null;
		
	}

	public GameObject Right(GameObject from)
	{
		InitDict();
		if (from != null && keyButtonDataDict.ContainsKey(from))
		{
			return keyButtonDataDict[from].right;
		}
		return null;
		
	}

	public void ConnectKeyButtonDatas()
	{
		List<GameObject> buttonList = new List<GameObject>();
		List<KeyButtonData> buttonDataShortList = new List<KeyButtonData>();
		for (int i = 0 ; i < this.keyButtonDatas.Length ; i ++)
		{
			buttonList.Add(this.keyButtonDatas[i].button);
			buttonDataShortList.Add(this.keyButtonDatas[i]);
		}
		for(int i = 0 ; i < this.keyButtonDatas.Length ; i ++)
		{
			KeyButtonData keyButtonData = this.keyButtonDatas[i];
			go = this.keyButtonDatas[i].button;
			
			// Sorting by distance from go puts the nearest buttons first, so each Get* returns the
			// closest button strictly on that side. go itself has distance 0 but fails the strict
			// test. Distance is full 3D, so from (0,0) a button at (-50,80), about 94 away, beats
			// one at (-100,0) as Left.
			buttonList.Sort(SortByDistance);

			keyButtonData.left = GetLeft(go, buttonList);
			keyButtonData.right = GetRight(go, buttonList);
			keyButtonData.up = GetUp(go, buttonList);
			keyButtonData.down = GetDown(go, buttonList);
		}
		// The final sort orders buttons by localPosition.y, largest first; OrderBy is stable, so
		// each row keeps its left-to-right order.
		buttonDataShortList.Sort(SortByLeftRight);
		buttonDataShortList = buttonDataShortList.OrderBy(k => k, Comparer<KeyButtonData>.Create(SortByTopBottom)).ToList();
		this.keyButtonDatas = buttonDataShortList.ToArray();
	}

	private void InitDict()
	{
		if (keyButtonDataDict == null)
		{
			keyButtonDataDict = new Dictionary<GameObject, KeyButtonData>();
			// Add throws on a null or repeated button, so every entry needs a distinct button. The
			// dictionary is built once and is not rebuilt when ConnectKeyButtonDatas replaces the
			// array.
			foreach (KeyButtonData kbb in this.keyButtonDatas)
			{
				keyButtonDataDict.Add(kbb.button, kbb);
			}
		}
	}

	private GameObject GetLeft(GameObject go, List<GameObject> list)
	{
		GameObject ret = null;
		for (int i = 0 ; i < list.Count ; i ++)
		{
			if (go.transform.position.x > list[i].transform.position.x)
			{
				return list[i];
			}
		}	
		// Stays null when no button lies to the left.
		return ret;
	}

	private GameObject GetRight(GameObject go, List<GameObject> list)
	{
		GameObject ret = null;
		for (int i = 0 ; i < list.Count ; i ++)
		{
			if (go.transform.position.x < list[i].transform.position.x)
			{
				return list[i];
			}
		}	
		return ret;
	}

	private GameObject GetUp(GameObject go, List<GameObject> list)
	{
		GameObject ret = null;
		for (int i = 0 ; i < list.Count ; i ++)
		{
			if (go.transform.position.y < list[i].transform.position.y)
			{
				return list[i];
			}
		}	
		return ret;
	}

	private GameObject GetDown(GameObject go, List<GameObject> list)
	{
		GameObject ret = null;
		for (int i = 0 ; i < list.Count ; i ++)
		{
			if (go.transform.position.y > list[i].transform.position.y)
			{
				return list[i];
			}
		}	
		return ret;
	}

	private int SortByDistance(GameObject a, GameObject b)
	{
		Vector3 origin = go.transform.position;
		Vector3 posA = a.transform.position;
		Vector3 posB = b.transform.position;
		float distA = Vector3.Distance(origin, posA);
		float distB = Vector3.Distance(origin, posB);
		if (distA > distB) return 1;
		if (distA < distB) return -1;
		return 0;
	}

	private int SortByTopBottom(KeyButtonData a, KeyButtonData b)
	{
		Vector3 v1 = a.button.transform.localPosition;
		Vector3 v2 = b.button.transform.localPosition;
		// Larger y sorts first: a at y 100 and b at y 0 gives -1.
		if (v1.y < v2.y) return 1;
		if (v1.y > v2.y) return -1;
		return 0;
	}

	private int SortByLeftRight(KeyButtonData a, KeyButtonData b)
	{
		Vector3 v1 = a.button.transform.localPosition;
		Vector3 v2 = b.button.transform.localPosition;
		// Smaller x sorts first, giving left to right within a row.
		if (v1.x > v2.x) return 1;
		if (v1.x < v2.x) return -1;
		return 0;
	}
}
