/*
 * Drives a level editor through BuilderState, with Update dispatching on the current state. In
 * StartPoint mode a finished tap moves the start marker, and in PutHurdle mode it posts
 * LevelSet_PutObstacle with the tap's local position. Button handlers switch mode, clear coin or
 * hurdle children where needed, and broadcast Builder_StateChange with the state, start position
 * and start velocity. Save writes marker and child positions to CSV, and Load reads them back from
 * Resources/Data. On Builder_PlayerArriveFinish the end marker takes the arrival position and the
 * state returns to Normal.
 */
using UnityEngine;
using System.Collections.Generic;
using Flow;

public class BuilderManager : MonoBehaviour {
	public enum BuilderState {
		Normal,
		StartPoint,
		Fly,
		PutHurdle,
		Save,
		Load,
	}
	/// <summary>
	/// Starts in StartPoint, so taps place the start marker until a button changes the mode.
	/// </summary>
	public BuilderState state = BuilderState.StartPoint;
	public Rocket rocketPlayer;
	public GameObject hurdleParent,coinParent,start,end;
	public UILabel fileNameLabel,velocityXLabel,velocityYLabel;

	// Use this for initialization
	void Awake () {
		NotificationCenter ncenter = SceneSingleton<NotificationCenter>.Instance;
		ncenter.AddObserver(PlayerFlyEnd,Message.Builder_PlayerArriveFinish);
	}
	
	// Update is called once per frame
	void Update () {
		switch (state) {
		case BuilderState.StartPoint:
			UpdateStartPoint();
			break;
		case BuilderState.Fly:
			UpdateFly();
			break;
		case BuilderState.PutHurdle:
			UpdatePutHurdle();
			break;
		}
	}

	public void PlayerFinish () {
		Debug.Log("PlayerFinish!!");
		GameObject g = GameObject.Find("RocketPlayer");
	}

	public void UpdateStartPoint () {
		// Acts only on a frame where InputController reports end, meaning a release without
		// dragging; LocalHitPoint is already divided by the UI root scale.
		if (SceneSingleton<InputController>.Instance.state == InputController.InputState.end ) {			
			start.transform.localPosition = SceneSingleton<InputController>.Instance.LocalHitPoint;
		}
	}
	public void UpdateFly () {

	}
	public void UpdatePutHurdle () {
		if (SceneSingleton<InputController>.Instance.state == InputController.InputState.end ) {
			Debug.Log("UpdatePutHurdle");
			Vector3 localPosition = SceneSingleton<InputController>.Instance.LocalHitPoint;
			// The position travels under the key localPosition, and a listener must read that
			// exact key.
			Dictionary<string,System.Object> userInfo = new Dictionary<string,System.Object>();
			userInfo.Add("localPosition",localPosition);
			SceneSingleton<NotificationCenter>.Instance.PostNotification (Message.LevelSet_PutObstacle, userInfo);
		}
	}
	private void StartPointButtonClicked () {
		state = BuilderState.StartPoint;
		NotifyStateChanged();
	}
	private void PlayerFlyButtonClicked () {
		state = BuilderState.Fly;
		foreach (Transform child in coinParent.transform) {
			Destroy(child.gameObject);
		}
		NotifyStateChanged();
	}
	private void PutHurdleButtonClicked () {
		state = BuilderState.PutHurdle;
		foreach (Transform child in hurdleParent.transform) {
			Destroy(child.gameObject);
		}
		NotifyStateChanged();
	}

	private void SaveButtonClicked () {
		CSVReader.Save(HurdleData(),fileNameLabel.text);
		state = BuilderState.Save;
		NotifyStateChanged();
	}

	private void LoadButtonClicked () {
		string fileName = fileNameLabel.text;
		// Looks up a text asset at Resources/Data/ plus the label text; if that asset is missing
		// the method returns with no state change or notification.
		TextAsset t = (TextAsset)Resources.Load("Data/"+fileName);
		if (t == null) {
			return;
		}
		LevelSetData data = new LevelSetData(t.text);
		start.transform.localPosition = data.startPosition;
		end.transform.localPosition = data.endPosition;

		Dictionary<string, System.Object> userInfo = new Dictionary<string, System.Object> ();
		userInfo.Add("obstacleList",data.obstaclePositionList);
		userInfo.Add("supportList",data.supportPositionList);
		state = BuilderState.Load;
		NotifyStateChanged(userInfo);
	}
	private void NotifyStateChanged () {
		Dictionary<string,System.Object> dict = new Dictionary<string, object>();
		NotifyStateChanged (dict);
	}
	private void NotifyStateChanged (Dictionary<string,System.Object> userInfo) {
		// Uses Add, so a caller's dictionary must not already hold builderState, startPosition or
		// startVelocity, or Dictionary throws.
		userInfo.Add("builderState",state);
		userInfo.Add("startPosition",start.transform.localPosition);
		// int.Parse throws unless both velocity labels hold integer text; for example "3" and "-2"
		// give (3, -2, 0).
		userInfo.Add("startVelocity",new Vector3(int.Parse(velocityXLabel.text),int.Parse(velocityYLabel.text),0));

		SceneSingleton<NotificationCenter>.Instance.PostNotification (Message.Builder_StateChange, userInfo);
	}
	private void PlayerFlyEnd (Notification notification) {
		// Expects the sender to include endPosition as a Vector3, as RightChecker does; a missing
		// key throws.
		Vector3 endPosition = (Vector3)notification.userInfo["endPosition"];
		end.transform.localPosition = endPosition;
		state = BuilderState.Normal;
		NotifyStateChanged();
	}
	/// <summary>
	/// Builds the CSV table: start and end each hold one string, support holds every coin child
	/// position and obstacle every hurdle child position.
	/// </summary>
	private Dictionary<string,List<string>> HurdleData () {
		Dictionary<string,List<string>> dict = new Dictionary<string, List<string>>();

		List<string> list = null;
		list = new List<string>();
		list.Add(LevelSetData.Vector3ToCustomStr(start.transform.localPosition));
		dict.Add("start",list);

		list = new List<string>();
		list.Add(LevelSetData.Vector3ToCustomStr(end.transform.localPosition));
		dict.Add("end",list);

		list = new List<string>();
		foreach (Transform child in coinParent.transform) {
			list.Add(LevelSetData.Vector3ToCustomStr(child.localPosition));
		}
		dict.Add("support",list);

		list = new List<string>();
		foreach (Transform child in hurdleParent.transform) {
			list.Add(LevelSetData.Vector3ToCustomStr(child.localPosition));
		}
		dict.Add("obstacle",list);
		return dict;
	}
}
