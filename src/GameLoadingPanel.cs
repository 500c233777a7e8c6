/*
 * Shows a loading panel that pops into place, types out text one line at a time and then loads the
 * next scene. Showing it posts a focus notification, moves it to the local origin and scales it
 * from 0.01 to 1 over 0.1 seconds, and runs the text animation. The text is the multi-line string
 * built in Awake when the last selected player is "ribbon"; otherwise it is the label's own text
 * with "#name#" replaced. Coroutines are started by method name, which lets StopAllCoroutines and
 * StopCoroutine cancel them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameLoadingPanel : MonoBehaviour
{
	public UILabel loadingLabel;
	public UIScrollView scrollView;

	/// <summary>
	/// Lines are separated by '\n' so that TextAnimationCoroutine reveals one of them per step.
	/// </summary>
	string remember = string.Empty;

	/// <summary>
	/// Awake runs before OnEnable, so this string is complete before the first Show reads it. The
	/// last line has no trailing newline, but Split still returns it as the final element.
	/// </summary>
	void Awake()
	{
		remember += "미수습자(9명) - 한가온, 서가률, 윤가담, 장가결, 임가늘, 오가랑, 신가훤, 권나온, 황나률\n";
		remember += "단원고\n";
		remember += "2학년1반(17명) - 송나담, 한나결, 서나늘, 윤나랑, 장나훤, 임다온, 오다률, 신다담, 권다결, 황다늘, 송다랑, 한다훤, 서라온, 윤라률, 장라담, 임라결, 오라늘\n";
		remember += "2학년2반(24명) - 신라랑, 권라훤, 황마온, 한나결, 송마률, 한마담, 서마결, 윤마늘, 장마랑, 임마훤, 오바온, 신바률, 권바담, 황바결, 송바늘, 한바랑, 서바훤, 윤사온, 장사률, 임사담, 오사결, 신사늘, 권사랑, 황사훤\n";
		remember += "2학년3반(26명) - 송아온, 한아률, 서아담, 윤아결, 윤나랑, 장아늘, 임아랑, 오아훤, 신자온, 권자률, 황자담, 송자결, 한자늘, 서자랑, 윤자훤, 장차온, 임차률, 오차담, 신차결, 권차늘, 황차랑, 송차훤, 한카온, 서카률, 윤카담, 장카결\n";
		remember += "2학년7반(32명) - 임카늘, 오카랑, 신카훤, 권타온, 황타률, 송타담, 한타결, 서타늘, 윤타랑, 장타훤, 임파온, 오파률, 신파담, 권파결, 황파늘, 송파랑, 한파훤, 서하온, 윤하률, 장하담, 임하결, 오하늘, 신하랑, 권하훤, 황가온, 송가률, 한가담, 서가결, 윤가늘, 장가랑, 임가훤, 오나온\n";
		remember += "2학년8반(29명) - 신나률, 권나담, 황나결, 송나늘, 한나랑, 서나훤, 윤다온, 장다률, 임다담, 오다결, 신다늘, 권다랑, 황다훤, 송라온, 한라률, 서라담, 윤라결, 장라늘, 임라랑, 오라훤, 신마온, 권마률, 황마담, 송마결, 한마늘, 서마랑, 윤마훤, 장바온, 임바률\n";
		remember += "2학년9반(20명) - 오바담,신바결, 권바늘, 황바랑, 송바훤, 한사온, 서사률, 윤사담, 장사결, 임사늘, 오사랑, 신사훤, 권아온, 황아률, 송아담, 한아결, 서아늘, 윤아랑, 장아훤, 임자온\n";
		remember += "2학년10반(20명) - 오자률, 신자담, 권자결, 황자늘, 권바늘, 송자랑, 한자훤, 서차온, 서마결, 윤차률, 장차담, 임차결, 오차늘, 신차랑, 권차훤, 황카온, 송카률, 한카담, 서카결, 윤카늘\n";
		remember += "교사(10명) - 장카랑, 임카훤, 오타온, 신타률, 권타담, 황타결, 송타늘, 한타랑, 서타훤, 윤파온\n";
		remember += "일반인(30명) - 장파률, 임파담, 오파결, 신파늘, 권파랑, 황파훤, 송하온, 한하률, 서하담, 윤하결, 장하늘, 임하랑, 오하훤, 신가온, 권가률, 황가담, 송가결,한가늘, 서가랑, 윤가훤, 장나온, 임나률, 오나담, 신나결, 권나늘, 황나랑, 송나훤, 한다온, 서다률, 윤다담\n";
		remember += "선원(6명) - 장다결, 임다늘, 오다랑, 신다훤, 권라온, 황라률\n";
		remember += "선상 아르바이트(4명) - 송라담, 한라결, 서라늘, 윤라랑\n";
		remember += "REMEMBER 0416";
	}

	void OnEnable()
	{
		Show();
	}

	/// <summary>
	/// StopAllCoroutines comes first, so a repeated Show cancels any running text animation and its
	/// pending scene load instead of running a second copy alongside it.
	/// </summary>
	public void Show()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("focusName", name);
		dict.Add("focusGameObject", gameObject);

		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.UI_Window_Focused, dict);

		// Taking the method through a delegate gives its name as a string for the string overload
		// of StartCoroutine.
		System.Func<IEnumerator> showFunc = ShowCoroutine;
		StopAllCoroutines();
		StartCoroutine(showFunc.Method.Name);
	}

	/// <summary>
	/// A missing "tutorialComplete" key reads as 0, so a fresh install goes to the tutorial scene.
	/// "fingerCount" is incremented on every load, whichever scene is chosen.
	/// </summary>
	void LoadLevel()
	{
		int complete = PlayerPrefs.GetInt("tutorialComplete", 0);
		int count = PlayerPrefs.GetInt("fingerCount", 0);
		count++;
		PlayerPrefs.SetInt("fingerCount", count);

		if (complete == 0)
			Application.LoadLevel("Default Tutorial");
		else
			Application.LoadLevel("Default");

		SceneSingleton<GoogleAnalytics>.Instance.LogEvent("game", "count", "start", 1);
	}

	/// <summary>
	/// Move and scale share one dictionary: the move ignores the scale keys and the scale ignores
	/// "targetPosition". Without an "originPosition" key, the move starts from the current local
	/// position.
	/// </summary>
	IEnumerator ShowCoroutine()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("targetPosition", Vector3.zero);
		dict.Add("originScale", 0.01f);
		dict.Add("targetScale", 1f);
		dict.Add("time", 0.1f);

		System.Func<object, IEnumerator> moveFunc = MoveCoroutine;
		StopCoroutine(moveFunc.Method.Name);
		StartCoroutine(moveFunc.Method.Name, dict);

		System.Func<object, IEnumerator> scaleFunc = ScaleCoroutine;
		StopCoroutine(scaleFunc.Method.Name);
		StartCoroutine(scaleFunc.Method.Name, dict);

		System.Func<object, IEnumerator> textAnimationFunc = TextAnimationCoroutine;
		string currentName = SceneSingleton<DataLoader>.Instance.UserData.lastSelectPlayer;

		if (currentName == "ribbon")
		{
			// A smaller font is used for the long multi-line text.
			loadingLabel.fontSize = 16;
			StartCoroutine(textAnimationFunc.Method.Name, remember);
		}
		else
		{
			// The placeholder is replaced inside the label's own text, and that text then drives
			// the animation.
			loadingLabel.text = loadingLabel.text.Replace("#name#", currentName);
			StartCoroutine(textAnimationFunc.Method.Name, loadingLabel.text);
		}

		yield break;
	}
	
	/// <summary>
	/// The scale changes at a constant rate, so originScale reaches targetScale in "time" seconds.
	/// For example, 0.01 to 1 over 0.1 s gives a total of 0.99 and a speed of 9.9 per second. At 60
	/// fps each step adds about 0.165, so after roughly six frames the scale snaps to exactly 1.
	/// </summary>
	IEnumerator ScaleCoroutine(object obj)
	{
		Dictionary<string, object> dict = (Dictionary<string, object>)obj;

		float originScale = transform.localScale.x;
		float targetScale = (float)dict["targetScale"];
		float time = (float)dict["time"];
		Transform scaleTransform = transform;

		if (dict.ContainsKey("originScale"))
			originScale = (float)dict["originScale"];
		if (dict.ContainsKey("gameObject"))
			scaleTransform = ((GameObject)dict["gameObject"]).transform;

		// The distance is kept unsigned, and the sign lives in direction, so the overshoot test in
		// the loop works for both growing and shrinking.
		float totalScale = originScale - targetScale;
		totalScale = Mathf.Abs(totalScale);
		float speed = totalScale / time;

		float direction = 1f;
		if (originScale > targetScale)
			direction = -1f;

		float accumScale = 0f;
		// When "originScale" is given, the tween starts from that value rather than from the
		// current scale.
		scaleTransform.localScale = Vector3.one * originScale;

		while (true)
		{
			float deltaScale = Time.deltaTime * speed;
			accumScale += deltaScale;
			deltaScale *= direction;

			// The check runs before the step is applied, so the last frame lands on targetScale
			// instead of passing it.
			if (accumScale > totalScale)
			{
				scaleTransform.localScale = Vector3.one * targetScale;
				break;
			}

			Vector3 currentScale = scaleTransform.transform.localScale;
			currentScale.x += deltaScale;
			currentScale.y += deltaScale;
			currentScale.z += deltaScale;

			scaleTransform.localScale = currentScale;

			yield return null;
		}
	}

	/// <summary>
	/// The object moves in a straight line at distance/time speed. For example, from (0,-200,0) to
	/// zero in 0.1 s gives a speed of 2000. The loop runs until about 200 units have accumulated,
	/// then the position is set to the target.
	/// </summary>
	IEnumerator MoveCoroutine(object obj)
	{
		Dictionary<string, object> dict = (Dictionary<string, object>)obj;

		GameObject go = gameObject;
		if (dict.ContainsKey("gameObject")) go = (GameObject)dict["gameObject"];

		Vector3 originPos = go.transform.localPosition;
		Vector3 targetPos = (Vector3)dict["targetPosition"];
		float time = (float)dict["time"];
		Transform moveTransform = go.transform;

		if (dict.ContainsKey("originPosition"))
			originPos = (Vector3)dict["originPosition"];

		Vector3 direction = targetPos - originPos;
		float distance = direction.magnitude;
		float speed = distance / time;
		float accumDistance = 0f;

		direction = direction.normalized;
		moveTransform.localPosition = originPos;

		while (true)
		{
			Vector3 deltaPos = direction * speed * Time.deltaTime;
			moveTransform.localPosition += deltaPos;
			accumDistance += deltaPos.magnitude;

			// Unlike the scaling, the step is applied before this test, so the last frame can
			// overshoot briefly before the snap below.
			if (accumDistance > distance)
				break;

			yield return null;
		}

		moveTransform.localPosition = targetPos;
	}

	/// <summary>
	/// One line is revealed every 0.1 s, and the scene loads 0.3 s after the last line. The
	/// "ribbon" text splits into 14 lines, so it shows for about 1.7 s. Because LoadLevel runs only
	/// here, stopping this coroutine also stops the scene change.
	/// </summary>
	IEnumerator TextAnimationCoroutine(object obj)
	{
		string str = (string)obj;

		string[] strs = str.Split('\n');

		loadingLabel.text = string.Empty;

		UIPanel panel = scrollView.GetComponent<UIPanel>();
		Vector3 position = panel.transform.localPosition;
		int lastLabelHeight = loadingLabel.height;
		int currentLabelHeight = loadingLabel.height;

		for (int i = 0; i < strs.Length; i++)
		{
			// Every line, including the last, gets a trailing newline.
			loadingLabel.text = loadingLabel.text + strs[i] + "\n";
			currentLabelHeight = loadingLabel.height;

			if (loadingLabel.height > panel.height)
				scrollView.MoveRelative(Vector3.up * (currentLabelHeight - lastLabelHeight));

			lastLabelHeight = currentLabelHeight;

			yield return new WaitForSeconds(0.1f);
		}

		yield return new WaitForSeconds(0.3f);
		LoadLevel();
	}
}
