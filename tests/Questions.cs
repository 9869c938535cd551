/*
 * The quiz questions the room server stand-in serves, read from its file for the tests to compare.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;

static class Questions
{
	public record Question(string grade, string ques, string answ_1);

	static readonly Question[] all = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "questions.json")))
		.RootElement.GetProperty("quiz").EnumerateArray()
		.Select(q => new Question(q.GetProperty("grade").GetString(), q.GetProperty("ques").GetString(), q.GetProperty("answ_1").GetString()))
		.ToArray();

	public static Question[] Easy => all.Where(q => q.grade == "easy").ToArray();
	public static int Count(string grade) => all.Count(q => q.grade == grade);
}
