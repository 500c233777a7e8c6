/*
 * Turns game notifications into pooled visual effects parented under this object. Awake subscribes
 * one handler per message and then warms the pool. Every handler reads "position" from the
 * notification's userInfo; the support, capture and bot-damage handlers also read "scale" and
 * "rotation". Burst sizes scale with the event: 32 bits for captures, 8 for bot damage, and 4 plus
 * the current combo for support. Coin counts come from the enemy's EnemyData.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class EffectManager : MonoBehaviour {

	public GameObject explosion3d;
	public GameObject explosion3d1;

	public GameObject explosionBug0;
	public GameObject explosionBug1;

	public GameObject errorDestroyEffect;
	/// <summary>
	/// Spawned through GameObjectPool by every handler except the two obstacle ones, and created 96
	/// times in PreLoad.
	/// </summary>
	public GameObject bitEffectPrefab;

	public GameObject bugDestroyEffectPrefab;
	public GameObject wormDestroyEffectPrefab;

	public GameObject coinEffectPrefab;

	void Awake()
	{
		NotificationCenter nc = SceneSingleton<NotificationCenter>.Instance;
		nc.AddObserver(On_RocketBot_Captured, Message.RocketBot_Captured, null);
		nc.AddObserver(On_RocketBot_Damaged, Message.RocketBot_Damaged, null);
		nc.AddObserver(On_RocketPlayer_Supported, Message.Support_RocketPlayer_Enter, null);
		// The tutorial message reuses the capture handler, so its userInfo must carry the same
		// keys, including "enemyData".
		nc.AddObserver(On_RocketBot_Captured, Message.TutorialBot_RocketPlayer_Enter, null);
		nc.AddObserver(On_Obstacle_Player_Enter, Message.Obstacle_Player_Enter, null);
		nc.AddObserver(On_Obstacle_RocketBot_Enter, Message.Obstacle_Bot_Enter, null);
		nc.AddObserver(On_RocketPlayer_Damaged, Message.RocketPlayer_Damaged, null);
		nc.AddObserver(On_RocketPlayer_ReachBottom, Message.RocketPlayer_ReachBottom, null);
		this.PreLoad();
	}

	private void PreLoad()
	{
		// Warm-up: each effect is created parked at (-1000, -10000, 0), far from play, and started
		// there once. For example, the 96 bits equal three 32-bit bursts.
		for (int i = 0 ; i < 96 ; i ++)
		{
			BitEffect bitEffect = GameObjectPool.Instantiate<BitEffect>(bitEffectPrefab);
			bitEffect.transform.parent = transform;
			bitEffect.transform.position = new Vector3(-1000, -10000, 0);
			bitEffect.SpreadOnly(1);
		}
		for (int i = 0 ; i < 40 ; i ++)
		{
			CoinEffect coinEffect = GameObjectPool.Instantiate<CoinEffect>(coinEffectPrefab);
			coinEffect.transform.parent = transform;
			coinEffect.transform.position = new Vector3(-1000, -10000, 0);
			coinEffect.SpreadOnly(1);
		}

		ScaleUpAlphaDestroyEffect wormEffect = GameObjectPool.Instantiate<ScaleUpAlphaDestroyEffect>(wormDestroyEffectPrefab);
		wormEffect.transform.parent = transform;
		wormEffect.transform.position = new Vector3(-1000, -10000, 0);
		wormEffect.Play();

		for (int i = 0; i < 10 ; i ++) 
		{
			// No start call is made here. ErrorDestroyEffect starts its frame sequence from
			// OnEnable and hands itself to GameObjectPool.Destroy when done.
			ErrorDestroyEffect errorEffect = GameObjectPool.Instantiate<ErrorDestroyEffect>(errorDestroyEffect);
			errorEffect.transform.parent = transform;
			errorEffect.transform.position = new Vector3(-1000, -10000, 0);
		}

		for (int i = 0; i < 10 ; i ++)
		{
			ScaleUpAlphaDestroyEffect bugEffect = GameObjectPool.Instantiate<ScaleUpAlphaDestroyEffect>(bugDestroyEffectPrefab);
			bugEffect.transform.parent = transform;
			bugEffect.transform.position = new Vector3(-1000, -10000, 0);
			bugEffect.Play();
		}
	}

	private void ShowParticleAnimation(Vector3 position, GameObject prefab)
	{
		GameObject go = GameObjectPool.Instantiate(prefab);	
		go.transform.parent = transform;
		go.transform.position = position;

		ParticleSystem pSystem = go.GetComponent<ParticleSystem>();	
		pSystem.Emit(0);

		// Starting the coroutine by the delegate's Method.Name keeps the string in step with the
		// method's name. The particle system is passed as its single argument.
		Func<object, IEnumerator> autoDestroy = ParticleAutoDestroy;
		StartCoroutine(autoDestroy.Method.Name, pSystem);
	}

	private void ShowErrorDestroyAnimation(Vector3 position, GameObject prefab)
	{
		GameObject go = GameObjectPool.Instantiate(prefab);	
		go.transform.parent = transform;
		go.transform.position = position;
	}

	private void On_RocketPlayer_Supported(Notification notification)
	{
		Vector3 position = (Vector3)notification.userInfo["position"];

		Vector3 scale = (Vector3)notification.userInfo["scale"];
		Quaternion rotation = (Quaternion)notification.userInfo["rotation"];

		// The burst grows with the combo: with combo 3, 4 + 3 = 7 bits are spawned.
		int bit = 4;
		bit = bit + SceneSingleton<ScoreManager>.Instance.combo;
		for (int i = 0 ; i < bit ; i ++)
		{
			BitEffect bitEffect = GameObjectPool.Instantiate<BitEffect>(bitEffectPrefab);
			bitEffect.transform.parent = transform;
			bitEffect.transform.position = position;
			bitEffect.SpreadAndConsume(0.5f);
		}
		ScaleUpAlphaDestroyEffect bugEffect = GameObjectPool.Instantiate<ScaleUpAlphaDestroyEffect>(bugDestroyEffectPrefab);
		bugEffect.transform.parent = transform;
		bugEffect.transform.position = position;
		bugEffect.transform.rotation = rotation;
		bugEffect.transform.localScale = scale;
		bugEffect.Play();
	}

	private void On_RocketBot_Captured(Notification notification)
	{
		Vector3 position =  (Vector3)notification.userInfo["position"];

		Vector3 scale = (Vector3)notification.userInfo["scale"];
		Quaternion rotation = (Quaternion)notification.userInfo["rotation"];

		// The cast expects an EnemyData under "enemyData". Its coin2 sets how many coins fly out,
		// and zero gives none.
		EnemyData enemyData = (EnemyData)notification.userInfo["enemyData"];
		int bit = 32;
		for (int i = 0 ; i < bit ; i ++)
		{
			BitEffect bitEffect = GameObjectPool.Instantiate<BitEffect>(bitEffectPrefab);
			bitEffect.transform.parent = transform;
			bitEffect.transform.position = position;
			bitEffect.SpreadAndConsume(1f);
		}

		for (int i = 0 ; i < enemyData.coin2 ; i ++)
		{
			CoinEffect coinEffect = GameObjectPool.Instantiate<CoinEffect>(coinEffectPrefab);
			coinEffect.transform.parent = transform;
			coinEffect.transform.position = position;
			coinEffect.SpraedAndConsume(1f);
		}
		
		ScaleUpAlphaDestroyEffect wormEffect = GameObjectPool.Instantiate<ScaleUpAlphaDestroyEffect>(wormDestroyEffectPrefab);
		wormEffect.transform.parent = transform;
		wormEffect.transform.position = position;
		wormEffect.transform.rotation = rotation;
		wormEffect.transform.localScale = scale;
		// When the sender supplies "mesh", the worm effect replays that mesh with the "texture"
		// entry, which must then also be present. Otherwise it plays with its default look.
		if(notification.userInfo.Contains("mesh"))
		{
			Mesh mesh = (Mesh)notification.userInfo["mesh"];
			Texture texture = (Texture)notification.userInfo["texture"];
			wormEffect.Play(mesh, texture);
		}
		else
		{
			wormEffect.Play();
		}
	}

	private void On_Obstacle_Player_Enter(Notification notification)
	{
		Vector3 position =  (Vector3)notification.userInfo["position"];

		// Player and bot obstacle hits show the same error animation at the hit point.
		this.ShowErrorDestroyAnimation(position, errorDestroyEffect);
	}

	private void On_Obstacle_RocketBot_Enter(Notification notification)
	{
		Vector3 position =  (Vector3)notification.userInfo["position"];
		
		this.ShowErrorDestroyAnimation(position, errorDestroyEffect);
	}

	private void On_RocketPlayer_Damaged(Notification notification)
	{
		Vector3 position =  (Vector3)notification.userInfo["position"];
		
		int bit = 32;
		for (int i = 0 ; i < bit ; i ++)
		{
			BitEffect bitEffect = GameObjectPool.Instantiate<BitEffect>(bitEffectPrefab);
			bitEffect.transform.parent = transform;
			bitEffect.transform.position = position;
			bitEffect.SpreadOnly(1);
		}
	}

	private void On_RocketBot_Damaged(Notification notification)
	{
		Vector3 position =  (Vector3)notification.userInfo["position"];

		Vector3 scale = (Vector3)notification.userInfo["scale"];
		Quaternion rotation = (Quaternion)notification.userInfo["rotation"];

		EnemyData enemyData = (EnemyData)notification.userInfo["enemyData"];
		int bit = 8;
		for (int i = 0 ; i < bit ; i ++)
		{
			BitEffect bitEffect = GameObjectPool.Instantiate<BitEffect>(bitEffectPrefab);
			bitEffect.transform.parent = transform;
			bitEffect.transform.position = position;
			bitEffect.SpreadAndConsume(1);
		}

		// Bot damage spawns coin1 coins, while a capture spawns coin2.
		for (int i = 0 ; i < enemyData.coin1 ; i ++)
		{
			CoinEffect coinEffect = GameObjectPool.Instantiate<CoinEffect>(coinEffectPrefab);
			coinEffect.transform.parent = transform;
			coinEffect.transform.position = position;
			coinEffect.SpraedAndConsume(1);
		}

		ScaleUpAlphaDestroyEffect wormEffect = GameObjectPool.Instantiate<ScaleUpAlphaDestroyEffect>(wormDestroyEffectPrefab);
		wormEffect.transform.parent = transform;
		wormEffect.transform.position = position;
		wormEffect.transform.rotation = rotation;
		wormEffect.transform.localScale = scale;
		if(notification.userInfo.Contains("mesh"))
		{
			Mesh mesh = (Mesh)notification.userInfo["mesh"];
			Texture texture = (Texture)notification.userInfo["texture"];
			wormEffect.Play(mesh, texture);
		}
		else
		{
			wormEffect.Play();
		}
	}

	private void On_RocketPlayer_ReachBottom(Notification notification)
	{
		Vector3 position =  (Vector3)notification.userInfo["position"];
		// The burst is raised 130 units above the reported position.
		position.y +=130;
		int bit = 32;
		for (int i = 0 ; i < bit ; i ++)
		{
			BitEffect bitEffect = GameObjectPool.Instantiate<BitEffect>(bitEffectPrefab);
			bitEffect.transform.parent = transform;
			bitEffect.transform.position = position;
			bitEffect.SpreadOnly(1);
		}
	}

	private IEnumerator ParticleAutoDestroy(object obj)
	{
		ParticleSystem system = (ParticleSystem)obj;
		// Waits one full duration of the system, then returns its GameObject to the pool.
		float time = system.duration;
		yield return new WaitForSeconds(time);
		GameObjectPool.Destroy(system.gameObject);
	}
}
