/*
 * Converts a screen position to world coordinates through the main camera.
 */
using UnityEngine;

public static class GameInput
{
    public static Vector2 Screen2World(Vector2 position)
    {
        return Camera.main.ScreenToWorldPoint(position);
    }
}
