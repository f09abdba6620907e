using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stores one line in dictionary.
/// </summary>
public class Word
{
    public string ID;
    public List<string> words = new List<string>();
}
