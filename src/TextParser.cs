/*
 * Turns each ** into a newline, splits the row on double quotes and keeps only the quoted values.
 */
using UnityEngine;

public class TextParser {

    public static string[] ParseCSVRowByQuotes(string updatingRow)
    {

        updatingRow = updatingRow.Replace("**", "\n");

		string[] paramWithApostrophe = updatingRow.Split('"');

		if (paramWithApostrophe.Length == 0) return new string[] { };

		// Odd-indexed parts lie between quotes: a,"x","y" splits into five parts, and indices 1
		// and 3 give x and y.
		string[] quotedParams = new string[paramWithApostrophe.Length / 2];

		for (int i = 1; i < paramWithApostrophe.Length; i += 2)
		{
			quotedParams[(i - 1) / 2] = paramWithApostrophe[i];
		}

		return quotedParams;

    }

}
