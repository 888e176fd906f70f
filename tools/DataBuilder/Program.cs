using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

// Turns Balance.txt into the binary that BalanceDatabase.LoadData reads.
// Values are written in file order:
//   12 / -3      i32            0.5 / 1.0   f32 (has a '.')
//   true/false   bool           "text"      string (BinaryWriter.Write)
//   @Name        i32 game hash of Name (NamedStrings.GetHashCode)
//   EType.Member i32 value of the game's enum member
//   [ ... ]      i32 count of the items inside, then the items
//   ( ... )      one item made of several values
//   # ...        comment to the end of the line
public static class Program
{
	private static List<string> g_Tokens = new List<string>();
	private static int g_Pos = 0;

	public static int Main(string[] args)
	{
		string source = args.Length > 0 ? args[0] : "tools/DataBuilder/Balance.txt";
		string target = args.Length > 1 ? args[1] : "src/Resources/BalanceData/Balance.bytes";

		Tokenise(File.ReadAllText(source));

		MemoryStream ms = new MemoryStream();
		BinaryWriter bw = new BinaryWriter(ms);
		while (g_Pos < g_Tokens.Count)
		{
			WriteItem(bw);
		}
		bw.Flush();
		File.WriteAllBytes(target, ms.ToArray());
		Console.WriteLine("Wrote " + ms.Length + " bytes to " + target);
		return 0;
	}

	private static void Tokenise(string text)
	{
		int i = 0;
		while (i < text.Length)
		{
			char c = text[i];
			if (char.IsWhiteSpace(c))
			{
				i++;
			}
			else if (c == '#')
			{
				while (i < text.Length && text[i] != '\n')
				{
					i++;
				}
			}
			else if (c == '[' || c == ']' || c == '(' || c == ')')
			{
				g_Tokens.Add(c.ToString());
				i++;
			}
			else if (c == '"')
			{
				int end = text.IndexOf('"', i + 1);
				g_Tokens.Add(text.Substring(i, end - i + 1));
				i = end + 1;
			}
			else
			{
				int start = i;
				while (i < text.Length && !char.IsWhiteSpace(text[i]) && "[]()#\"".IndexOf(text[i]) < 0)
				{
					i++;
				}
				g_Tokens.Add(text.Substring(start, i - start));
			}
		}
	}

	// Writes one item: a value, a group or a counted list
	private static void WriteItem(BinaryWriter bw)
	{
		string token = g_Tokens[g_Pos++];
		if (token == "(")
		{
			while (g_Tokens[g_Pos] != ")")
			{
				WriteItem(bw);
			}
			g_Pos++;
		}
		else if (token == "[")
		{
			MemoryStream items = new MemoryStream();
			BinaryWriter items_writer = new BinaryWriter(items);
			int count = 0;
			while (g_Tokens[g_Pos] != "]")
			{
				WriteItem(items_writer);
				count++;
			}
			g_Pos++;
			items_writer.Flush();
			bw.Write(count);
			bw.Write(items.ToArray());
		}
		else
		{
			WriteValue(bw, token);
		}
	}

	private static void WriteValue(BinaryWriter bw, string token)
	{
		if (token.StartsWith("\""))
		{
			bw.Write(token.Substring(1, token.Length - 2));
		}
		else if (token == "true" || token == "false")
		{
			bw.Write(token == "true");
		}
		else if (token.StartsWith("@"))
		{
			bw.Write(NamedStrings.GetHashCode(token.Substring(1)));
		}
		else if (char.IsLetter(token[0]))
		{
			int dot = token.IndexOf('.');
			Type type = typeof(NamedStrings).Assembly.GetType(token.Substring(0, dot), true);
			bw.Write(Convert.ToInt32(Enum.Parse(type, token.Substring(dot + 1))));
		}
		else if (token.Contains("."))
		{
			bw.Write(float.Parse(token, CultureInfo.InvariantCulture));
		}
		else
		{
			bw.Write(int.Parse(token, CultureInfo.InvariantCulture));
		}
	}
}
