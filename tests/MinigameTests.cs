/*
 * The big screen's minigames, pause, result and the way back, played by two phones the test
 * drives through the room library. Each test reads the screen as a player would to find the right
 * swipe.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>
/// Plays each big-screen minigame in a hosted room and checks its scores, trays, hearts, timer,
/// result screen and return to game select. Answers are never fixed: the RightSwipe overloads,
/// Boxes, TopCard and Sort read the live scene (question texts, sprites, card positions, box
/// children) to work out which swipe is right, and the test sends it from a phone or calls the
/// manager's ChkTime. RanksRightAnswers runs one two-round scoring script for the quiz, count
/// blocks and cats and fish, given a waiter that returns the next round's right direction. TrayOf,
/// Heart and Drop find objects under a CharacterN object by name and serve the heart tests.
/// </summary>
public class MinigameTests
{
	/// <summary>The sums game's right swipe (0 left, 1 right) worked out from the sum, the answer
	/// shown and the side that carries the "O".</summary>
	static int RightSwipe(First_BSManager_DradaVex m)
	{
		// The three question texts hold the first operand, the operator and the second operand, in
		// slots 0, 1 and 2.
		int q1 = int.Parse(m.questionText[0].text), q2 = int.Parse(m.questionText[2].text);
		// Any sign other than "+", "-" or "×" falls through to integer division, so 7 and 2 under
		// that sign give 3.
		int sum = m.questionText[1].text == "+" ? q1 + q2 : m.questionText[1].text == "-" ? q1 - q2 : m.questionText[1].text == "×" ? q1 * q2 : q1 / q2;
		// okSide is whichever panel shows AnswerSprite[0]: 0 when the left panel carries it, 1
		// otherwise.
		int okSide = m.AnswerPanelLeft.Find("Image").GetComponent<Image>().sprite == m.AnswerSprite[0] ? 0 : 1;
		// Example: 3 + 4 with 7 shown and the "O" on the right gives 1; had 8 been shown, it gives
		// 0, the other side.
		return int.Parse(m.answerText.text) == sum ? okSide : 1 - okSide;
	}

	static void UntilAnswerShown(First_BSManager_DradaVex m)
	{
		// Waiting for the panel to rise before waiting for it at 0 keeps a panel still resting at
		// 0 from the last round from passing as the new one.
		Until(() => m.answer.localPosition.y > 800, 15, "the answer panel to rise");
		Until(() => m.answer.localPosition.y == 0, 15, "the answer panel");
	}

	/// <summary>The top card of a player's stack in the card sort: the oldest card not sorted away.</summary>
	static GameObject TopCard(int player)
	{
		Transform stack = Find("CardPlayer" + player).transform;
		// A sorted card leaves x≈0, so only children still within 1 unit of the stack's centre
		// count, and the last of them in child order is taken as the top.
		return stack.Cast<Transform>().Last(t => Math.Abs(t.localPosition.x) < 1).gameObject;
	}

	/// <summary>The quiz's right swipe: the direction shown under the card of the right answer.</summary>
	static int RightSwipe(Second_BSManager_DradaVex m) => Array.IndexOf(m.swipeRender, m.swipeObject[Array.FindIndex(m.cardObj, c => c.name == "T")].sprite);

	/// <summary>Waits for this round's signs to go and the next round's to show, and gives its right swipe.</summary>
	static int NextRightSwipe(Second_BSManager_DradaVex m)
	{
		// Waiting for scale 0 and then above 0.9 makes sure the signs read are the new round's and
		// not those just answered.
		Until(() => m.swipeObject[0].transform.localScale.x == 0, 30, "the signs to go");
		Until(() => m.swipeObject[0].transform.localScale.x > 0.9f, 40, "the next signs");
		return RightSwipe(m);
	}

	/// <summary>
	/// Only children of line1 to line4 whose names parse as integers count as boxes; any other
	/// child name is skipped.
	/// </summary>
	static Transform[] Boxes() => Enumerable.Range(1, 4).SelectMany(i => Find("line" + i).transform.Cast<Transform>()).Where(t => int.TryParse(t.name, out _)).ToArray();

	/// <summary>Count blocks' right swipe: the direction shown beside the number of boxes.</summary>
	static int RightSwipe(Fourth_BSManager_DradaVex m)
	{
		string count = Boxes().Length.ToString();
		// The slot whose text equals the true count gives the sprite, and its index in swipeRender
		// is the direction; the test needs one text to show the true count.
		return Array.IndexOf(m.swipeRender, m.swipeObject[Array.FindIndex(m.swipeText, t => t.text == count)].sprite);
	}

	/// <summary>Cats and fish's right swipe: the direction shown under the cat that caught most.</summary>
	static int RightSwipe(Fifth_BSManager_DradaVex m)
	{
		int[] caught = m.arrayRound[m.randomSetting].variable;
		// On a tie IndexOf takes the first cat holding the maximum.
		return Array.IndexOf(m.swipeRender, m.swipeObject[Array.IndexOf(caught, caught.Max())].sprite);
	}

	/// <summary>
	/// A "Left" card sorted right, or any other card sorted wrong, sends 1; the other two cases
	/// send 2.
	/// </summary>
	static string Sort(GameObject card, bool right) => "ThirdSwipe," + ((card.name == "Left") == right ? 1 : 2);

	[Fact]
	public void SumsScoreTheRightAnswerAndDropTheTrayOnAWrongOne()
	{
		TestPhone[] phones = HostGame("First_BS", 1);
		var m = Get<First_BSManager_DradaVex>("BS");
		UntilAnswerShown(m);
		int right = RightSwipe(m);
		// FirstSwipe directions are one-based: right 0 sends 1 from the first phone and 2 from the
		// second, right 1 the reverse.
		phones[0].Send("FirstSwipe," + (right + 1));
		phones[1].Send("FirstSwipe," + (2 - right));
		// One right answer scores 5, and the wrong one raises the second player's tray.
		Until(() => m.playerScoreText[0].text == "5" && m.penaltyObj[1].activeSelf, 5, "the score and the tray");
		Assert.Equal(0, m.playerScore[1]);
	}

	[Fact]
	public void SumsRankTheRightAnswersAndIgnoreRepeatsAndPlayersUnderPenalty()
	{
		HostGame("First_BS", 1);
		var m = Get<First_BSManager_DradaVex>("BS");
		UntilAnswerShown(m);
		int right = RightSwipe(m);
		// Right answers arrive from players 2, 0, 3, 1 and 2 again; the expected 3, 1, 5, 2 means
		// 5, 3, 2, 1 in arrival order and nothing for the repeat.
		foreach (int player in new[] { 2, 0, 3, 1, 2 }) m.ChkTime(player, right);
		For(0.5f);
		Assert.Equal(new[] { 3, 1, 5, 2 }, m.playerScore);
		Assert.True(m.rankObj[0].activeSelf && m.rankObj[3].activeSelf);

		UntilAnswerShown(m);
		right = RightSwipe(m);
		// A wrong answer drops player 0's tray, so that player's right answer just after it scores
		// nothing while player 1, first right, goes from 1 to 6.
		m.ChkTime(0, 1 - right);
		m.ChkTime(0, right);
		m.ChkTime(1, right);
		For(0.5f);
		Assert.True(m.penaltyObj[0].activeSelf);
		Assert.Equal(new[] { 3, 6, 5, 2 }, m.playerScore);
	}

	[Fact]
	public void QuizCardsComeFromTheServerAndTheSwipeUnderTheRightCardScores()
	{
		TestPhone[] phones = HostGame("Second_BS", 3);
		var m = Get<Second_BSManager_DradaVex>("BS");
		Until(() => m.swipeObject[0].transform.localScale.x > 0.9f, 40, "the direction signs");
		// A tap at the screen's centre during the round must neither score nor drop a tray.
		Engine.Tap(960, 540);
		For(0.3f);
		Assert.Equal(new[] { 0, 0, 0, 0 }, m.playerScore);
		Assert.DoesNotContain(m.penaltyObj, tray => tray.activeSelf);
		int card = Array.FindIndex(m.cardObj, c => c.name == "T");
		Assert.Contains(m.questionText[1].text, Questions.Easy.Select(q => q.ques));
		// The card named "T" shows the question's answ_1, with each "/" turned into a line break.
		Assert.Equal(Questions.Easy.First(q => q.ques == m.questionText[1].text).answ_1.Replace("/", "\n"), m.cardText[card].text);
		int dir = RightSwipe(m);
		phones[0].Send("SecondSwipe," + dir);
		// (dir + 1) % 4 is always one of the other three directions.
		phones[1].Send("SecondSwipe," + (dir + 1) % 4);
		Until(() => m.playerScore[0] == 5 && m.penaltyObj[1].activeSelf, 5, "the score and the tray");
		// The second player, trayed last round, scores 5 on the next one, so the tray's effect
		// ends with its round.
		phones[1].Send("SecondSwipe," + NextRightSwipe(m));
		Until(() => m.playerScore[1] == 5, 5, "the score after the missed round");
	}

	[Fact]
	public void CardSortScoresARightSortAndDropsTheTrayOnAWrongOne()
	{
		TestPhone[] phones = HostGame("Third_BS", 4);
		var m = Get<Third_BSManager_DradaVex>("BS");
		Until(() => m.bMake, 10, "the cards");
		For(1);
		phones[0].Send(Sort(TopCard(0), true));
		phones[1].Send(Sort(TopCard(1), false));
		// A right sort scores 1, unlike the 5 of the answer games.
		Until(() => m.playerScoreText[0].text == "1" && m.penaltyObj[1].activeSelf, 5, "the sorts");
		// This sort comes while the tray is still up, so the second score stays 0.
		phones[1].Send(Sort(TopCard(1), true));
		For(1);
		Assert.Equal(10, Find("CardPlayer0").transform.childCount);
		Assert.Equal(0, m.playerScore[1]);
		// Once the tray has gone the same player can score again.
		Until(() => !m.penaltyObj[1].activeSelf, 2, "the tray to land and go");
		phones[1].Send(Sort(TopCard(1), true));
		Until(() => m.playerScore[1] == 1, 5, "the sort after the tray");
	}

	[Fact]
	public void CardSortGivesAHeartBackForEveryThirdRightSortInARow()
	{
		TestPhone[] phones = HostGame("Third_BS", 4);
		var m = Get<Third_BSManager_DradaVex>("BS");
		Until(() => m.bMake, 10, "the cards");
		For(1);
		phones[0].Send(Sort(TopCard(0), false));
		// After the wrong sort the heart animator shows Heart3 once the tray is gone.
		Until(() => Heart(0).IsName("Heart3") && !m.penaltyObj[0].activeSelf, 5, "the tray");
		for (int i = 1; i <= 3; i++)
		{
			For(1);
			phones[0].Send(Sort(TopCard(0), true));
			Until(() => m.playerScore[0] == i, 5, "sort " + i);
		}
		// Three right sorts in a row after the miss end on the Plus3 state.
		Assert.True(Heart(0).IsName("Plus3"));
	}

	[Fact]
	public void TheCardSortTimerCuesAtThirtyAndTenSecondsAndEndsAtZero()
	{
		HostGame("Third_BS", 4);
		var m = Get<Third_BSManager_DradaVex>("BS");
		Until(() => Find("TimeText") != null && TextOf("TimeText") == "31.0", 40, "31 seconds left");
		// At 31.0 the spear sprite is not yet UISpriteChange[0]; 1.2 s later, past 30, it is,
		// while the ten-second object waits until 9.0.
		Assert.NotEqual(m.UISpriteChange[0], m.SpearObj[0].GetComponent<Image>().sprite);
		For(1.2f);
		Assert.Equal(m.UISpriteChange[0], m.SpearObj[0].GetComponent<Image>().sprite);
		Assert.False(m.TenSecondObj[0].activeSelf);
		Until(() => TextOf("TimeText") == "9.0", 30, "9 seconds left");
		Assert.True(m.TenSecondObj[0].activeSelf);
		var timer = Get<Third_BS_Time_DradaVex>("Timer");
		// The private played list is read by reflection to check that exactly the thirty cue and
		// then the ten cue played.
		var played = (List<AudioClip>)typeof(AudioSource).GetField("played", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(timer.GetComponent<AudioSource>());
		Assert.Equal(new[] { timer.adThirty, timer.adTen }, played);
		Until(() => TextOf("TimeText") == "0.0", 15, "the end");
		// At 0.0 the manager stops making cards and is disabled.
		Assert.False(m.bMake || m.enabled);
	}

	[Fact]
	public void CountBlocksScoresTheDirectionOfTheTrueCount()
	{
		TestPhone[] phones = HostGame("Fourth_BS", 2);
		var m = Get<Fourth_BSManager_DradaVex>("BS");
		Until(() => m.swipeObject[3].gameObject.activeSelf, 40, "the four numbers");
		Transform[] shadows = Boxes().SelectMany(b => b.Cast<Transform>()).ToArray();
		Assert.NotEmpty(shadows);
		// Every child of a box is its shadow, named after the box plus "shadow", at unit scale.
		Assert.All(shadows, s => Assert.Equal(s.parent.name + "shadow", s.name));
		Assert.All(shadows, s => Assert.Equal(Vector3.one, s.localScale));
		int dir = RightSwipe(m);
		phones[0].Send("FourthSwipe," + dir);
		phones[1].Send("FourthSwipe," + (dir + 1) % 4);
		Until(() => m.playerScore[0] == 5 && m.penaltyObj[1].activeSelf, 5, "the score and the tray");
	}

	[Fact]
	public void CatsAndFishScoreTheDirectionOfTheCatThatCaughtMost()
	{
		TestPhone[] phones = HostGame("Fifth_BS", 0);
		var m = Get<Fifth_BSManager_DradaVex>("BS");
		Until(() => m.swipeObject[3].gameObject.activeSelf, 40, "the cats' directions");
		// The catches are read now, before the round texts show them, to compare the two later.
		int[] caught = m.arrayRound[m.randomSetting].variable;
		int dir = RightSwipe(m);
		phones[0].Send("FifthSwipe," + dir);
		phones[1].Send("FifthSwipe," + (dir + 1) % 4);
		Until(() => m.playerScore[0] == 5 && m.penaltyObj[1].activeSelf, 5, "the score and the tray");
		// The round texts fill in after scoring; the check waits for the first to be non-empty.
		Until(() => m.gameRoundText[0].text != "", 5, "the catches");
		Assert.Equal(caught.Select(c => c.ToString()), m.gameRoundText.Select(t => t.text));
	}

	/// <summary>Drops the seat's tray as a miss does, and waits until it has landed and gone.</summary>
	static void Drop(int seat)
	{
		TrayOf(seat).SetActive(true);
		// The tray activated here deactivates by itself once it has landed, within three seconds.
		Until(() => !TrayOf(seat).activeSelf, 3, "the tray to land and go");
	}

	internal static GameObject TrayOf(int seat) => Find("Character" + seat).transform.Find("Tray" + seat).gameObject;
	internal static AnimatorStateInfo Heart(int seat) => Find("Character" + seat).transform.Find("Heart").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
	[Fact]
	public void ATrayCostsAHeartDownToStoneAndThreeWinsInARowGiveHeartsBack()
	{
		HostGame("First_BS", 1, false);
		var character = Get<CommonCharacter_DradaVex>("Character0");
		TrayOf(0).SetActive(true);
		For(0.3f);
		// The heart does not change at once: at 0.3 s it is not Heart3, within the next second it
		// is, and the tray goes within two more.
		Assert.False(Heart(0).IsName("Heart3"));
		Until(() => Heart(0).IsName("Heart3"), 1, "the tray to land");
		Until(() => !TrayOf(0).activeSelf, 2, "the tray to go");
		Drop(0);
		Assert.True(Heart(0).IsName("Heart2"));
		Drop(0);
		Assert.True(Heart(0).IsName("Heart1"));
		// At Heart1 the character's own animator plays PinkSmoke.
		Assert.True(character.anim.GetCurrentAnimatorStateInfo(0).IsName("PinkSmoke"));
		character.WinTime();
		character.WinTime();
		// Two wins leave Heart1; only the third in a row moves to Plus2.
		Assert.True(Heart(0).IsName("Heart1"));
		character.WinTime();
		Assert.True(Heart(0).IsName("Plus2"));
	}

	[Fact]
	public void AStoneBreaksBackToOneHeartOnTheSecondRoundAfter()
	{
		HostGame("First_BS", 1, false);
		var character = Get<CommonCharacter_DradaVex>("Character1");
		// Three drops and a fourth tray take the character past Heart1 before the rounds are
		// counted.
		for (int i = 0; i < 3; i++) Drop(1);
		TrayOf(1).SetActive(true);
		For(1.5f);
		character.SetChkNum();
		// The first SetChkNum keeps Heart1; the second gives Plus1 and resets the count to 0.
		Assert.True(Heart(1).IsName("Heart1"));
		character.SetChkNum();
		Assert.True(Heart(1).IsName("Plus1"));
		Assert.Equal(0, character.GetChkNum());
	}

	[Fact]
	public void TheResultRanksTheScoresNamesTheWinnerAndTheMainUserReplaysOrSelects()
	{
		TestPhone[] phones = HostGame("Third_BS", 4);
		var m = Get<Third_BSManager_DradaVex>("BS");
		Until(() => m.bMake, 10, "the cards");
		for (int i = 1; i <= 2; i++)
		{
			For(1);
			phones[0].Send(Sort(TopCard(0), true));
			Until(() => m.playerScore[0] == i, 5, "Ann's sort");
		}
		phones[1].Send(Sort(TopCard(1), true));
		Until(() => m.playerScore[1] == 1, 5, "Ben's sort");
		Until(() => phones[1].fromHost.Contains("Result"), 90, "the result");
		// ResultStart must reach the phone before Result.
		Assert.True(phones[1].fromHost.IndexOf("ResultStart") < phones[1].fromHost.IndexOf("Result"));
		var result = Get<CommonResult_DradaVex>("Result");
		// rankScore holds the scores sorted from high to low: 2, 1, 0, 0.
		Assert.Equal(new[] { 2, 1, 0, 0 }, result.rankScore);
		Assert.Equal("Ann", result.gameEndName[0].text);
		// With one winner the second name is hidden and the other plates sit at x -650.
		Assert.False(result.gameEndObj[1].activeSelf);
		Assert.Equal(new Vector3(0, -78, 0), result.winPlayerObj[0].transform.localPosition);
		Assert.Equal(-650, result.winPlayerObj[1].transform.localPosition.x);

		phones[0].Send("Retry");
		// Retry reloads the same game, so the phone gets ThirdGameClient a second time and the
		// result object is gone.
		Until(() => phones[1].fromHost.Count(msg => msg == "ThirdGameClient") == 2 && Find("Result") == null, 10, "the replay");
		Assert.Equal("Third_BS", Application.loadedLevelName);
		phones[0].Send("Select");
		Until(() => Application.loadedLevelName == "GameSelect_BS", 10, "game select");
	}

	[Fact]
	public void TiedTopScoresShowTwoWinnersWithTheirNames()
	{
		HostGame("Fourth_BS", 2, false);
		var m = Get<Fourth_BSManager_DradaVex>("BS");
		m.playerScore = new[] { 7, 7, 1, 0 };
		// The scores are forced and the private gameEndCount set to 10 by reflection before Make
		// is restarted, so the next round ends the game with a tie at 7.
		typeof(Fourth_BSManager_DradaVex).GetField("gameEndCount", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(m, 10);
		m.StartCoroutine("Make");
		Until(() => Find("WinnerPlate1") != null, 15, "the winners");
		Assert.Equal("", TextOf("RoundText"));
		var result = Get<CommonResult_DradaVex>("Result");
		Assert.Equal(new[] { "Ann", "Ben" }, result.gameEndName.Select(t => t.text));
		// Two winners stand side by side at -115 and 115, the third plate at x -650 and the fourth
		// at -500.
		Assert.Equal(new Vector3(-115, -124, 0), result.winPlayerObj[0].transform.localPosition);
		Assert.Equal(new Vector3(115, -133, 0), result.winPlayerObj[1].transform.localPosition);
		Assert.Equal(-650, result.winPlayerObj[2].transform.localPosition.x);
		Assert.Equal(-500, result.winPlayerObj[3].transform.localPosition.x);
	}
	/// <summary>Two rounds of a four-way game: four right answers in the order 2, 0, 3, 1 score 5, 3,
	/// 2 and 1 and a repeat counts nothing; then a wrong answer drops the tray and the player's
	/// right answer after it counts nothing.</summary>
	static void RanksRightAnswers(Func<int> nextWindow, Action<int, int> chkTime, int[] scores)
	{
		int right = nextWindow();
		foreach (int player in new[] { 2, 0, 3, 1, 2 }) chkTime(player, right);
		For(0.5f);
		Assert.Equal(new[] { 3, 1, 5, 2 }, scores);
		right = nextWindow();
		// (right + 1) % 4 is always a wrong direction, so player 0's tray drops first.
		chkTime(0, (right + 1) % 4);
		chkTime(0, right);
		chkTime(1, right);
		For(0.5f);
		Assert.True(TrayOf(0).activeSelf);
		// Player 1 answers second but is the first valid right answer, so gets 5: 1 becomes 6.
		Assert.Equal(new[] { 3, 6, 5, 2 }, scores);
	}

	[Fact]
	public void QuizCardsRankRightAnswersAndIgnoreRepeatsAndPenalties()
	{
		HostGame("Second_BS", 3);
		var m = Get<Second_BSManager_DradaVex>("BS");
		RanksRightAnswers(() => NextRightSwipe(m), m.ChkTime, m.playerScore);
	}

	[Fact]
	public void CountBlocksRankRightAnswersAndIgnoreRepeatsAndPenalties()
	{
		HostGame("Fourth_BS", 2);
		var m = Get<Fourth_BSManager_DradaVex>("BS");
		RanksRightAnswers(() =>
		{
			// The numbers leave x -779 and come back to it each round; waiting for both keeps the
			// old round from being read.
			Until(() => m.swipeManager[0].localPosition.x != -779, 30, "the numbers to go");
			Until(() => m.swipeManager[0].localPosition.x == -779, 30, "the numbers");
			return RightSwipe(m);
		}, m.ChkTime, m.playerScore);
	}

	[Fact]
	public void CatsAndFishRankRightAnswersAndIgnoreRepeatsAndPenalties()
	{
		HostGame("Fifth_BS", 0);
		var m = Get<Fifth_BSManager_DradaVex>("BS");
		RanksRightAnswers(() =>
		{
			// The last sign goes inactive between rounds, so its return marks the new round.
			Until(() => !m.swipeObject[3].gameObject.activeSelf, 30, "the signs to go");
			Until(() => m.swipeObject[3].gameObject.activeSelf, 40, "the signs");
			return RightSwipe(m);
		}, m.ChkTime, m.playerScore);
	}
}
