/*
 * Checks opening a match from the room, the script's own split of the 13 dealt cards into rows of
 * 3, 5 and 5, how the arrange scene shows them, and submitting them. StaticCard._card and
 * Room.card are static, so they still hold the hand after the scene changes.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scene;

public class MatchTests
{
	// A new player opens a match from the room: the arrange scene is left open.
	static Player OpenMatch(TextWriter output = null)
	{
		Player player = Server.NewPlayer(output);
		player.Run("click CreatRoomButton");
		player.Run("click BattleBegin");
		return player;
	}

	[Fact]
	public void OpenMatchArrangesDealtCardsAndOpensArrangeScene()
	{
		Player player = OpenMatch();
		Assert.Equal(3, player.scene);
		// The match id is kept in PlayerPrefs under "id", and submitting uses it.
		Assert.NotEqual(0, PlayerPrefs.GetInt("id"));
		string[] dealt = StaticCard._card.Split(' ');
		Assert.Equal(13, dealt.Distinct().Count());
		// The arrangement must be a reordering of the dealt hand: the same 13 cards, none lost or
		// repeated.
		Assert.Equal(dealt.OrderBy(card => card), Room.card.OrderBy(card => card));
	}

	[Fact]
	public void RoomShowsNameAndExits()
	{
		Player player = Server.NewPlayer();
		player.Run("click CreatRoomButton");
		Assert.Equal(PlayerPrefs.GetString("username"), Label("Canvas/Person/name").text);
		player.Run("click ExitButton");
		Assert.Equal(1, player.scene);
	}

	/// <summary>
	/// Rows are compared as sets, so order within a row is free. In the first case the back row
	/// takes the five &amp;-cards from 10 to A, and the middle takes the three 9s and the two 3s.
	/// </summary>
	[Theory]
	[InlineData("&10 &J &Q &K &A #9 $9 *9 #3 $3 *2 #4 $5", "*2 #4 $5", "#9 $9 *9 #3 $3", "&10 &J &Q &K &A")]
	[InlineData("&A #2 $3 *4 &5 #K $K *K &7 #8 $9 *J &Q", "&7 #8 $9", "#K $K *K *J &Q", "&A #2 $3 *4 &5")]
	public void ScriptArrangesKnownHand(string hand, string front, string middle, string back)
	{
		StaticCard._card = hand;
		// The Room is made without Player, so no Awake or Start runs. FixCard works only from the
		// _card set just above.
		new Room().FixCard();
		Assert.Equal(front.Split(' ').OrderBy(card => card), Room.card.Take(3).OrderBy(card => card));
		Assert.Equal(middle.Split(' ').OrderBy(card => card), Room.card.Skip(3).Take(5).OrderBy(card => card));
		Assert.Equal(back.Split(' ').OrderBy(card => card), Room.card.Skip(8).OrderBy(card => card));
	}

	[Fact]
	public void OpenMatchWithForgottenTokenFails()
	{
		Player player = Server.NewPlayer();
		player.Run("click CreatRoomButton");
		// The token is spoiled after the room has opened, so only the open-match request uses it,
		// and the room (scene 2) stays open.
		PlayerPrefs.SetString("X-Auth-Token", "forgotten");
		player.Run("click BattleBegin");
		Assert.Equal(2, player.scene);
		Assert.Equal("失败", Label("Canvas/tip").text);
	}

	[Fact]
	public void ArrangeSceneShowsRowsAndSubmits()
	{
		StringWriter output = new StringWriter();
		Player player = OpenMatch(output);
		for (int k = 0; k < 13; k++)
		{
			string row = k < 3 ? "first" : k < 8 ? "sec" : "third";
			// Images are numbered from 1 across all rows. For example, card k = 5 is the third
			// card of "sec", at "Canvas/sec/p (6)".
			Assert.Equal(Room.card[k], GameObject.Find("Canvas/" + row + "/p (" + (k + 1) + ")").GetComponent<Image>().sprite.name);
		}
		player.Run("click BattleResult");
		Assert.Equal(2, player.scene);
		// The tip is read from the output because submitting opened scene 2. Print ran before Load
		// cleared the arrange scene's objects.
		Assert.Contains("Canvas/tip: \"成功\"", output.ToString());
	}

	[Fact]
	public void SubmitSameMatchTwiceGivesTip()
	{
		Player player = OpenMatch();
		player.Run("click BattleResult");
		// Reloading scene 3 without a new match makes the second submit send the same match id
		// again.
		player.Run("load 3");
		player.Run("click BattleResult");
		Assert.Equal(3, player.scene);
		// The expected tip starts with a tab character.
		Assert.Equal("\t战局不存在或已结束", Label("Canvas/tip").text);
	}
}
