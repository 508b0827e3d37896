/*
 * Activates showObject in Awake when GameSceneManager.lastScene matches any listed scene; it never
 * deactivates it.
 */
using UnityEngine;

public class ShowWhenLastScene : MonoBehaviour {
    public GameScene[] lastScenes = new GameScene[0];
    public GameObject showObject;
    void Awake()
    {
        for (int i = 0; i < lastScenes.Length; i++)
        {
            if (GameSceneManager.lastScene == lastScenes[i])
            {
                showObject.SetActive(true);
                break;
            }
        }
    }
}
