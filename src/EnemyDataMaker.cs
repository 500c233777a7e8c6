using UnityEngine;
using System.Collections.Generic;
using RenlavioJSON;

public class EnemyDataMaker : MonoBehaviour 
{
	public GameObject[] enemys;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Builds one EnemyData per enemy from its first child and only logs the result as JSON. The
	/// root's name becomes meshName.
	/// </summary>
	public void CreateData()
	{
		List<EnemyData> dataList = new List<EnemyData>();

		for (int i = 0 ; i < this.enemys.Length ; i ++)
		{
			GameObject go = enemys[i];
			Transform t = go.transform.GetChild(0);
			EnemyData data = new EnemyData();

			data.meshName = go.name;
			// sharedMaterial is the asset itself, so no instance is made; a name that still carries
			// the instance suffix is stripped to the asset name.
			data.materialName = t.gameObject.GetComponent<Renderer>().sharedMaterial.name;
			data.materialName = data.materialName.Replace(" (Instance)", string.Empty);
			data.position = t.localPosition;
			data.scale = t.localScale;
			data.rotation = t.localRotation.eulerAngles;

			dataList.Add(data);
		}
		string value = RenlavioJSON.Json.Serialize(dataList);
		Debug.Log(value);
	}
}
