/*
 * Plays a flip-book of the effect objects on each enable. One is shown every 0.1 s, so four take
 * 0.4 s, and then the object goes back to GameObjectPool. Meanwhile a second coroutine jitters the
 * shown object within ±50 in x and y every 0.1 s.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ErrorDestroyEffect : MonoBehaviour {

	public GameObject[] effect;
	GameObject enabledObject;

	void OnEnable()
	{
		Func<IEnumerator> animationFunc = AnimationCoroutine;
		// Animation starts first: StartCoroutine runs to the first yield, which sets enabledObject
		// before the shake reads it.
		StartCoroutine(animationFunc.Method.Name);

		Func<IEnumerator> shakeFunc = ShakeCoroutine;
		StartCoroutine(shakeFunc.Method.Name);
	}
	
	void EnableSequence(int count)
	{
		// On count 0 the last frame is hidden, clearing whatever a previous use left on.
		if (count == 0)
		{
			this.effect[this.effect.Length - 1].SetActive(false);
		}
		else
		{
			this.effect[count - 1].SetActive(false);
		}

		this.effect[count].SetActive(true);
		enabledObject = effect[count];
	}

	IEnumerator AnimationCoroutine()
	{
		int count = 0;
		while(count < this.effect.Length)
		{
			EnableSequence(count);
			count ++;
			yield return new WaitForSeconds(0.1f);
		}
		GameObjectPool.Destroy(gameObject);
	}

	IEnumerator ShakeCoroutine()
	{
		float range = 50;
		while(true)
		{
			Vector3 position = Vector3.zero;
			position.x = UnityEngine.Random.Range(-range, range);
			position.y = UnityEngine.Random.Range(-range, range);
			this.enabledObject.transform.localPosition = position;
			yield return new WaitForSeconds(0.1f);
		}
	}
}
