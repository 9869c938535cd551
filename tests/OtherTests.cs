/*
 * The scripts that stand apart from the two apps' scenes: the quiz question store, the tween demos,
 * the store example, the asset bundle button, the time stamp and the ranking script.
 */
using System;
using System.IO;
using System.Reflection;
using Soomla.Store.Example;
using UnityEngine;
using UXLib.Util;
using Xunit;
using static Play;

/// <summary>
/// Each test loads an empty scene with Start(null), adds one component to a new object, advances
/// time and checks what the component leaves in its fields, transforms, the log or the scene.
/// Database builds the quiz store for a given stage name; reflection reaches the ranking script's
/// private rank array.
/// </summary>
public class OtherTests
{
	static WebDatabase_DradaVex Database(string stage)
	{
		// stageName is set right after AddComponent, before any frame runs.
		Start(null);
		var db = new GameObject("WebDatabase").AddComponent<WebDatabase_DradaVex>();
		db.stageName = stage;
		return db;
	}

	[Fact]
	public void QuizQuestionsArriveFiveSecondsAfterStartSortedByGrade()
	{
		WebDatabase_DradaVex db = Database("quiz");
		// Nothing has arrived at 4.8 s, and everything within the next second.
		For(4.8f);
		Assert.Empty(db.webEasyData);
		Until(() => db.webEasyData.Count > 0, 1, "the questions");
		Assert.Equal(Questions.Count("easy"), db.webEasyData.Count);
		Assert.Equal(Questions.Count("middle"), db.webMiddleData.Count);
		Assert.Equal(Questions.Count("difficult"), db.webDifficultData.Count);

		db.RndMethod("easy");
		string question = db.GetData("easy", 1);
		// GetData index 1 is the question and index 2 its answ_1, both taken from the entry picked
		// by RndMethod.
		Assert.Equal(Array.Find(Questions.Easy, q => q.ques == question).answ_1, db.GetData("easy", 2));
		// DeleteData removes just the picked entry: one fewer, and its question is gone.
		db.DeleteData("easy");
		Assert.Equal(Questions.Count("easy") - 1, db.webEasyData.Count);
		Assert.DoesNotContain(db.webEasyData, d => d.ques == question);
	}

	[Fact]
	public void AReplyThatIsNotCmdOkLeavesTheListsEmpty()
	{
		WebDatabase_DradaVex db = Database("no such stage");
		// Six seconds covers the load time; an unknown stage leaves every list empty and logs no
		// error.
		For(6);
		Assert.Empty(db.webEasyData);
		Assert.Empty(db.webMiddleData);
		Assert.Empty(db.webDifficultData);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ADifficultQuestionAndItsAnswerComeFromOneEntryAndUnknownGradesGiveNothing()
	{
		WebDatabase_DradaVex db = Database("quiz");
		Until(() => db.webDifficultData.Count > 0, 6, "the questions");
		int count = db.webDifficultData.Count;
		db.RndMethod("difficult");
		string question = db.GetData("difficult", 1);
		Assert.Equal(db.webDifficultData.Find(d => d.ques == question).answ_1, db.GetData("difficult", 2));
		// Reading a difficult question removes nothing, so the count is unchanged.
		Assert.Equal(count, db.webDifficultData.Count);
		// An index past 2, or an unknown grade, gives null.
		Assert.Null(db.GetData("easy", 6));
		Assert.Null(db.GetData("hard", 1));
	}

	/// <summary>
	/// The failure message carries the actual position.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual, float within) => Assert.True(Vector3.Distance(expected, actual) < within, "at " + actual);

	[Fact]
	public void BasicsMovesTwoCubesBackAndForthForEver()
	{
		Start(null);
		var basics = new GameObject("Basics").AddComponent<Basics>();
		basics.cubeA = new GameObject("CubeA").transform;
		basics.cubeB = new GameObject("CubeB").transform;
		Engine.Step();
		For(1);
		// After 1 s both cubes reach (-2, 2, 0); after 2 s cubeA is back near the origin; at 11 s
		// both are at (-2, 2, 0) again, so the loop keeps running.
		Near(new Vector3(-2, 2, 0), basics.cubeA.position, 0.01f);
		Near(new Vector3(-2, 2, 0), basics.cubeB.position, 0.01f);
		For(1);
		Near(Vector3.zero, basics.cubeA.position, 0.1f);
		For(9);
		Near(new Vector3(-2, 2, 0), basics.cubeA.position, 0.01f);
		Near(new Vector3(-2, 2, 0), basics.cubeB.position, 0.01f);
	}

	[Fact]
	public void SequencesPlaysItsChainFourTimesYoyo()
	{
		Start(null);
		var sequences = new GameObject("Sequences").AddComponent<Sequences>();
		Transform cube = sequences.target = new GameObject("Cube").transform;
		Engine.Step();
		For(1);
		// At 1 s the chain has risen to 2 and turned to 135°; at 2 s it is at (4, 2, 0) with scale
		// 0.2, then it yoyos back and forth until it rests at the origin with scale 1 by 9 s.
		Assert.Equal(2, cube.position.y, 2);
		Assert.Equal(135, cube.eulerAngles.y, 1);
		Assert.Equal(1, cube.localScale.y, 2);
		For(1);
		Near(new Vector3(4, 2, 0), cube.position, 0.01f);
		Assert.Equal(0.2f, cube.localScale.y, 2);
		For(2);
		Near(Vector3.zero, cube.position, 0.2f);
		For(2);
		Near(new Vector3(4, 2, 0), cube.position, 0.01f);
		For(3);
		Near(Vector3.zero, cube.position, 0.001f);
		Assert.Equal(1, cube.localScale.y, 3);
	}

	[Fact]
	public void TheStoreExampleOpensItsWindow()
	{
		Start(null);
		new GameObject("Store").AddComponent<Example>();
		For(0.1f);
		Assert.NotNull(Get<ExampleWindow>("ExampleWindow"));
	}

	[Fact]
	public void TheBundleButtonInstantiatesTheBundlesMainAssetOrLogsTheError()
	{
		Start(null);
		string file = Path.Combine(Application.dataPath, "assets", "bundle.unity3d");
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		// The bundle file holds the main asset's name as text; a tap then instantiates it as
		// "Treasure(Clone)".
		File.WriteAllText(file, "Treasure");
		new GameObject("Loader").AddComponent<LoadBundleFromWeb_DradaVex>();
		For(0.1f);
		Engine.Tap(100, Screen.height - 100);
		For(0.1f);
		Assert.NotNull(Find("Treasure(Clone)"));

		File.Delete(file);
		TextWriter console = Console.Out;
		var log = new StringWriter();
		// Console output is captured to read the error line, and restored in finally so later
		// tests write to the real console even if the tap throws.
		Console.SetOut(log);
		try
		{
			Engine.Tap(100, Screen.height - 100);
			For(0.1f);
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Contains("error : ", log.ToString());
		// With the file gone the tap logs an error and no second clone appears.
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(Transform)), t => t.name == "Treasure(Clone)");
	}

	[Fact]
	public void TheUnixTimestampIsWholeSecondsSince1970()
	{
		long before = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		int stamp = UXUtil.GetUnixtimestamp();
		// The stamp must lie between two readings taken around the call.
		Assert.InRange(stamp, before, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
	}

	[Fact]
	public void TheRankingScriptGivesTiesTheSameRank()
	{
		Start(null);
		var ranking = new GameObject("Ranking").AddComponent<RankingScripts_DradaVex>();
		For(0.1f);
		var rank = (int[])typeof(RankingScripts_DradaVex).GetField("rank", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ranking);
		// Tied scores share rank 2 and the next distinct score drops to 4.
		Assert.Equal(new[] { 1, 2, 4, 5, 2 }, rank);
	}
}
