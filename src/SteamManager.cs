/*
 * Empty component; the attribute allows at most one per GameObject.
 */
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;

[DisallowMultipleComponent]
public class SteamManager : MonoBehaviour
{
}
