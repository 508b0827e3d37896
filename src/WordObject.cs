using UnityEngine;

public class WordObject : MonoBehaviour
{
    public string word;
    public GameCharacter character;
    /// <summary>
    /// The label's transform; TargetText detaches and destroys it when the word fits a target.
    /// </summary>
    public Transform textCenter;
    public TextMesh label;
}
