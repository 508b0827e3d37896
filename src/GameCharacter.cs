/*
 * Holds one character's readings, the recipes that make it and the results it feeds into.
 * pinyinString joins the readings with spaces, so {"mu", "lin"} gives "mu lin".
 */
using System.Collections.Generic;

public class CombTo
{
    public GameCharacter _char;
    public string comb;
}

public class GameCharacter
{
    public string _char;
    public string[] pinyin;
    public string[] combFrom;
    public List<CombTo> combTo = new List<CombTo>();
    public string effect;

    public GameCharacter(string _char)
    {
        this._char = _char;
    }

    public string pinyinString
    {
        get
        {
            return string.Join(" ", pinyin);
        }
    }
}
