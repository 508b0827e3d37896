/*
 * Shows a sequence of pinyin popups at one position, one every interval seconds, optionally
 * playing a sound with each. Each popup is a prefab copy placed under uiRoot that destroys itself
 * after one second.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PinyinManager : MonoBehaviour
{
    public RectTransform uiRoot;
    public RectTransform pinyinPrefab;
    public float interval = 0.4f;

    public void CreatePinyinShow(string[] pinyinList, Vector2 position, AudioSource sound = null)
    {
        StartCoroutine(_CreatePinyinShow(pinyinList, position, sound));
    }
    IEnumerator _CreatePinyinShow(string[] pinyinList, Vector2 position, AudioSource sound)
    {
        for (int i = 0; i < pinyinList.Length; i++)
        {
            _CreatePinyinAt(pinyinList[i], position);
            if (sound)
            {
                sound.Play();
            }
            // The wait also follows the last popup, so the coroutine ends one interval after it.
            yield return new WaitForSeconds(interval);
        }
    }

    void _CreatePinyinAt(string pinyin, Vector2 position)
    {
        // The prefab is instantiated at the given position, and SetParent keeps that world
        // position by default.
        var pinyinShow = Instantiate(pinyinPrefab, position, Quaternion.identity);
        pinyinShow.SetParent(uiRoot);
        // The prefab's first child must have a first child with a Text component.
        pinyinShow.GetChild(0).GetChild(0).GetComponent<Text>().text = pinyin;
        Destroy(pinyinShow.gameObject, 1f);

    }


}
