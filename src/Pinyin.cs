/*
 * Maps each character to its readings, filled from a JSON object by Newtonsoft's PopulateObject.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// Character -> its readings.
/// </summary>
public class Pinyin : Dictionary<string, string[]>
{
    public Pinyin()
    {
    }

    public Pinyin(string json)
    {
        JsonConvert.PopulateObject(json, this);
    }
}
