using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class stores information about offline dictionary data.
/// All information from dictionary contains in lists of explicit language.
/// </summary>
public class Localizator
{
    public List<string> ID;
    public List<string> ENG;
    public List<string> RUS;
    public List<string> CHN;
    public List<string> KOR;
    public List<string> JPN;
    public List<string> ESP;
    public List<string> FRA;
    public List<string> GER;
}
