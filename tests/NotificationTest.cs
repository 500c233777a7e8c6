using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// A run in "Default", flown as a player would: hold while below the middle, let go above it.
public abstract class FlightTest : GameTest
{
	protected RocketPlayer player;
	protected RocketBot bot;
	protected ScoreManager score;

	/// Waits through the countdown of the run just opened ("scene Default") until the player flies.
	protected void Play()
	{
		player = Find<RocketPlayer>();
		bot = Find<RocketBot>();
		score = Find<ScoreManager>();
		for (int n = 0; n < 600 && player.state != Rocket.RocketState.Fly; n++) Do("release");
		Assert.Equal(Rocket.RocketState.Fly, player.state);
	}

	protected void Pilot(float seconds)
	{
		for (int n = (int)(seconds * 60); n > 0; n--) Do(player.transform.localPosition.y < 0 ? "press" : "release");
	}

	/// Flies into c for a frame, then above it.
	protected void Touch(Component c)
	{
		player.transform.position = c.transform.position;
		Do("release");
		player.transform.localPosition += new Vector3(0, 300, 0);
		Do("release");
	}

	protected static List<GameObject> Active<T>(string name) where T : Component =>
		Object.FindObjectsOfType<T>().Where(c => c.name == name).Select(c => c.gameObject).ToList();
}

public class NotificationTest : FlightTest
{
	// Writes down what its NotificationObserver passes on; may act while a post runs.
	class Ear : MonoBehaviour
	{
		public List<string> heard = new List<string>();
		public System.Action act;
		void OnNotification(Notification n)
		{
			heard.Add(n.message + "@" + (n.sender == null ? "" : n.sender.name) + (n.userInfo.Count == 0 ? "" : "+"));
			act?.Invoke();
		}
	}

	static Ear Listen(string message, GameObject sender = null)
	{
		var go = Scenes.Go("Ear", null, false);
		var o = go.AddComponent<NotificationObserver>();
		o.message = message;
		o.sender = sender;
		var ear = go.AddComponent<Ear>();
		go.SetActive(true);
		return ear;
	}

	static Notification Post(string message, GameObject sender) =>
		new Notification { message = message, sender = sender, userInfo = new Dictionary<string, object>() };

	[Fact]
	public void ObserversHearTheirMessageAllOfTheirSenderOrBothAndBarePostsCarryAnEmptyUserInfo()
	{
		var a = Scenes.Go("A");
		var b = Scenes.Go("B");
		var modified = Listen(Message.UserData_Modified);
		var fromA = Listen("", a);
		var xFromB = Listen("X", b);

		// The credits' quaratia button posts UserData_Modified bare; UIDasktopPanel asks its userInfo.
		Do("click RenlavioButton", "click CreditButton", "click QuaratiaButton");
		Assert.NotEmpty(modified.heard);
		Assert.All(modified.heard, h => Assert.Equal("UserData_Modified@", h));
		Assert.Empty(fromA.heard);
		int bare = modified.heard.Count;

		// NotificationQueue posts queued notifications with their sender.
		var queue = Scenes.Add<NotificationQueue>("NotificationQueue");
		foreach (var n in new[] { Post("X", a), Post("Y", b), Post("X", b), Post(Message.UserData_Modified, a) }) queue.Enqueue(n);
		Assert.True(queue.Dequeue(b) && queue.Dequeue() && queue.Dequeue() && queue.Dequeue());
		Assert.False(queue.Dequeue());
		Assert.Equal(new[] { "X@A", "UserData_Modified@A" }, fromA.heard);
		Assert.Equal(new[] { "X@B" }, xFromB.heard);
		Assert.Equal("UserData_Modified@A", modified.heard.Last());
		Assert.Equal(bare + 1, modified.heard.Count);

		// Observers that go or come while a post runs: the post still reaches the others.
		Ear late = null;
		modified.act = () => { Object.DestroyImmediate(modified.gameObject); late = Listen(Message.UserData_Modified); };
		var other = Listen(Message.UserData_Modified);
		var center = SceneSingleton<NotificationCenter>.Instance;
		center.PostNotification(Message.UserData_Modified);
		Assert.Single(other.heard);
		Assert.Empty(late.heard);
		center.PostNotification(Message.UserData_Modified, new Dictionary<string, object> { { "increaseCoin", 1 } });
		Assert.Equal(new[] { "UserData_Modified@+" }, late.heard);
		Assert.Equal(bare + 2, modified.heard.Count);
	}

	[Fact]
	public void PooledCopiesAreReusedByPrefabAndNamedSoThePlayerPicksThemUp()
	{
		Do("scene Default");
		// EffectManager makes 96 bits and 40 coins at the start; they go back to the pool after spreading.
		var bits = Active<BitEffect>("BitEffect");
		var coins = Active<CoinEffect>("CoinEffect");
		Assert.Equal((96, 40), (bits.Count, coins.Count));
		Play();
		var supports = Active<Support>("Support");
		Assert.NotEmpty(supports);
		Assert.All(coins, c => Assert.False(c.activeSelf));

		Touch(bot);
		var spread = Active<CoinEffect>("CoinEffect");
		Assert.Equal(bot.enemyData.coin1, spread.Count);
		Assert.Subset(coins.ToHashSet(), spread.ToHashSet());
		Assert.Subset(bits.ToHashSet(), Active<BitEffect>("BitEffect").ToHashSet());
		Pilot(3);
		Assert.Equal(spread.Count, score.displayCoin);
		Assert.Contains("CoinLabel: " + spread.Count, Do("show"));

		// Level sets keep coming: supports left behind or picked up are handed out again.
		int bugs = score.bugCount;
		Pilot(8);
		Assert.True(score.bugCount > bugs);
		Assert.Contains(Active<Support>("Support"), s => supports.Contains(s));
	}
}
