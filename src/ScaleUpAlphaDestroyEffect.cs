using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class ScaleUpAlphaDestroyEffect : MonoBehaviour {

	public Renderer renderer;
	public Material material;

	public float targetScale;
	public float targetAlpha;
	public float time;
	// Use this for initialization
	void Awake () {
		material = renderer.material;
	}
	
	public void Play()
	{
		Color color = material.GetColor("_TintColor");
		color.a = 0.5f;

		material.SetColor("_TintColor",color);
		
		System.Func<IEnumerator> func = AnimationCoroutine;
		// StartCoroutine by name is needed so StopCoroutine by name can cancel it; the delegate
		// keeps the name in step with the method on rename.
		StartCoroutine(func.Method.Name);
	}
	/// <summary>
	/// Swaps the mesh and texture first, then starts the same fade from an alpha of 0.5 as the
	/// parameterless overload.
	/// </summary>
	public void Play(Mesh mesh,Texture texture)
	{
		MeshFilter filter = renderer.GetComponent<MeshFilter>();
		filter.mesh = mesh;

		material.mainTexture = texture;


		Color color = material.GetColor("_TintColor");
		color.a = 0.5f;

		material.SetColor("_TintColor",color);

		System.Func<IEnumerator> func = AnimationCoroutine;
		StartCoroutine(func.Method.Name);
	}
	/// <summary>
	/// Runs scale and alpha together, then returns the object to the pool after "time" seconds,
	/// whether or not either loop has finished.
	/// </summary>
	IEnumerator AnimationCoroutine()
	{

		Dictionary<string,object> dict = new Dictionary<string, object> ();
		dict.Add ("targetScale", targetScale);
		dict.Add ("targetAlpha", targetAlpha);
		dict.Add ("time", time);
		System.Func<IEnumerator,object> scaleFunc = ScaleCoroutine;
		System.Func<IEnumerator,object> alphaFunc = AlphaCoroutine;
		// The dictionary carries both values because a coroutine started by name accepts only one
		// argument.
		StartCoroutine(scaleFunc.Method.Name,dict);
		StartCoroutine(alphaFunc.Method.Name,dict);
			
		
		yield return new WaitForSeconds(time);
		
		GameObjectPool.Destroy(gameObject);
	}
	/// <summary>
	/// Scales uniformly from the current x scale to x times targetScale; y and z follow x, so a
	/// non-uniform start ends uniform.
	/// </summary>
	IEnumerator ScaleCoroutine(object obj)
	{
		Dictionary<string,object> scaleDict = (Dictionary<string,object>)obj;
		float originScale = transform.localScale.x;
		float targetScale = (float)scaleDict["targetScale"];
		float time = (float)scaleDict["time"];
		
		// targetScale is a multiplier: origin 2 and targetScale 1.5 give a final scale of 3, with
		// a total change of 1.
		targetScale = originScale * targetScale;
		// 두 스케일 값의 차이를 계산합니다.
		float totalScale = originScale - targetScale;
		// 스케일 값의 차이를 절대값 형태로 바꾸어 줍니다.
		totalScale = Mathf.Abs(totalScale);
		// 시간당 변하는 스케일 값을 계산합니다.
		float deltaScaleValue = (originScale - targetScale) / time;
		// 시간당 변하는 스케일 값을 절대값 형태로 바꾸어 줍니다.
		deltaScaleValue = Mathf.Abs(deltaScaleValue);
		
		// 정방향 혹은 역방향을 결정하기 위한 방향성 상수입니다.
		float direction = 1.0f;
		// 원본 값이 타겟 값보다 크다면 -1을 곱하고
		if(originScale > targetScale){
			direction = -1.0f;
		}
		
		float accumScale = 0.0f;
		while(true)
		{
			// Accumulates the unsigned step so the stop test does not depend on direction; the
			// last frame may overshoot, and the final assignment snaps back.
			float deltaScale = GameUtility.deltaTime * deltaScaleValue;
			accumScale += deltaScale;
			
			deltaScale *= direction;
			
			Vector3 currentScale = transform.localScale;
			currentScale.x += deltaScale;
			currentScale.y += deltaScale;
			currentScale.z += deltaScale;
			
			transform.localScale = currentScale;
			
			// Strictly greater, so with equal origin and target the loop stops after the first
			// frame that has a nonzero step.
			if(accumScale>totalScale){
				break;
			}
			yield return null;
		}
		
		// Sets all three axes to the exact target so float drift from the per-frame steps does not
		// remain.
		transform.localScale = Vector3.one*targetScale;
	}
	

	/// <summary>
	/// Same stepping as the scale coroutine, starting from the alpha Play has just set to 0.5.
	/// </summary>
	IEnumerator AlphaCoroutine(object obj)
	{
		Color originColor = material.GetColor("_TintColor");
		
		Dictionary<string,object> alphaDict = (Dictionary<string,object>)obj;
		float originAlpha = originColor.a;
		float targetAlpha = (float)alphaDict["targetAlpha"];
		float time = (float)alphaDict["time"];
		
		// 두 스케일 값의 차이를 계산합니다.
		float totalAlpha = originAlpha - targetAlpha;
		// 스케일 값의 차이를 절대값 형태로 바꾸어 줍니다.
		totalAlpha = Mathf.Abs(totalAlpha);
		// 시간당 변하는 스케일 값을 계산합니다.
		float deltaAlphaValue = (targetAlpha - originAlpha) / time;
		// 시간당 변하는 스케일 값을 절대값 형태로 바꾸어 줍니다.
		deltaAlphaValue = Mathf.Abs(deltaAlphaValue);
		
		// 정방향 혹은 역방향을 결정하기 위한 방향성 상수입니다.
		float direction = 1.0f;
		// 원본 값이 타겟 값보다 크다면 -1을 곱하고
		if(originAlpha > targetAlpha){
			direction = -1.0f;
		}
		
		float accumAlpha = 0.0f;
		while(true)
		{
			
			
			float deltaAlpha = GameUtility.deltaTime * deltaAlphaValue;
			accumAlpha += deltaAlpha;
			
			deltaAlpha *= direction;

			originColor.a += deltaAlpha;
			material.SetColor("_TintColor",originColor);
			
			if(accumAlpha>totalAlpha){
				break;
			}
			yield return null;
		}

		// Snaps to the exact target alpha after the last overshooting step.
		originColor.a = targetAlpha;
		material.SetColor("_TintColor",originColor);
	}
}
