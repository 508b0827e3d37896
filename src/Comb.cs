using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// Result character -> recipes; a recipe is the string of its ingredient characters.
/// </summary>
public class Comb : Dictionary<string, string[]>
{
    public Comb()
    {
    }

    public Comb(string json)
    {
        JsonConvert.PopulateObject(json, this);
    }
}
