/*
 * Stand-in for the room server and the room-connection library: their wire format, one line of
 * '|'-separated fields a message, with '\', '|' and line breaks escaped. The server and UXLib
 * both build this file.
 */
using System;
using System.Globalization;
using System.Text;

static class Wire
{
	public static string Encode(object[] fields)
	{
		string[] parts = new string[fields.Length];
		for (int i = 0; i < fields.Length; i++)
		{
			string s = Convert.ToString(fields[i], CultureInfo.InvariantCulture) ?? string.Empty;
			parts[i] = s.Replace("\\", "\\\\").Replace("|", "\\i").Replace("\n", "\\n").Replace("\r", "\\r");
		}
		return string.Join("|", parts);
	}

	public static string[] Decode(string line)
	{
		string[] parts = line.Split('|');
		for (int i = 0; i < parts.Length; i++)
		{
			StringBuilder b = new StringBuilder();
			string s = parts[i];
			for (int j = 0; j < s.Length; j++)
			{
				char c = s[j];
				if (c == '\\' && j + 1 < s.Length)
				{
					c = s[++j];
					c = c == 'n' ? '\n' : c == 'r' ? '\r' : c == 'i' ? '|' : c;
				}
				b.Append(c);
			}
			parts[i] = b.ToString();
		}
		return parts;
	}
}
