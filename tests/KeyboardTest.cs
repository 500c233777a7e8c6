// Keyboard navigation of the home screen's panels and EnabledPanelData's links.
using System.Linq;
using UnityEngine;
using Xunit;

public class KeyboardTest : GameTest
{
	static Vector3 At(string name) => GameObject.Find(name).transform.position;

	[Fact]
	public void ArrowsMoveTheFocusInAnOpenPanelAndReturnPressesTheButton()
	{
		// Return closes the daily bonus panel just as OkayButton does. Opening options puts the
		// focus on BGMButton.
		Do("wait 1", "key Return", "wait 0.5");
		Assert.Null(GameObject.Find("DailyBonusPanel"));
		Do("click OptionButton", "wait 0.6");
		Assert.Equal(At("BGMButton"), At("FocusSprite"));
		Do("key RightArrow", "wait 0.3");
		Assert.Equal(At("SoundButton"), At("FocusSprite"));
		Do("key Return");
		Assert.Equal("False", PlayerPrefs.GetString("sound"));
		Assert.Equal("option_sound_off", GameObject.Find("SoundButton").GetComponent<UISprite>().spriteName);

		// RightArrow, DownArrow and Return close the options panel, and the focus falls to the
		// cursor list's ScrollView. Return enters the list, RightArrow steps to androboy, and
		// Return selects it. Escape brings the focus back to the ScrollView.
		Do("key RightArrow", "key DownArrow", "wait 0.3", "key Return", "wait 0.5");
		Assert.False(Find<UIOptionPanel>().isShow);
		var collection = GameObject.Find("NewPlayerCollectionPanel/ScrollView");
		Assert.Equal(collection.transform.position, At("FocusSprite"));
		Do("key Return", "wait 0.3", "key RightArrow", "wait 0.3", "key Return");
		Assert.Contains("SelectedPlayerName: androboy", Do("show"));
		Do("key Escape", "wait 0.3");
		Assert.Equal(collection.transform.position, At("FocusSprite"));
	}

	static GameObject Button(float x, float y)
	{
		var go = new GameObject(x + "," + y);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	[Fact]
	public void PanelButtonsLinkToTheNearestOnEachSideAndListTopRowFirst()
	{
		// The top row is a(0,0), b(100,0) and e(300,0); below them are c and d at y -100. Right of
		// a is b, not e, because b is nearer. Sides with no button, and a button outside the list,
		// give null. The mixed input order comes back sorted top row first.
		GameObject a = Button(0, 0), b = Button(100, 0), c = Button(0, -100), d = Button(100, -100), e = Button(300, 0);
		var data = new EnabledPanelData { keyButtonDatas = new[] { c, d, a, e, b }.Select(g => new KeyButtonData { button = g }).ToArray() };
		data.ConnectKeyButtonDatas();
		Assert.Equal(b, data.Right(a));
		Assert.Equal(e, data.Right(b));
		Assert.Equal(a, data.Left(b));
		Assert.Equal(c, data.Down(a));
		Assert.Equal(b, data.Up(d));
		Assert.Null(data.Up(a));
		Assert.Null(data.Left(c));
		Assert.Null(data.Right(e));
		Assert.Null(data.Down(Button(0, 50)));
		Assert.Equal(new float[] { 0, 0, 0, -100, -100 }, data.keyButtonDatas.Select(k => k.button.transform.localPosition.y));
	}
}
