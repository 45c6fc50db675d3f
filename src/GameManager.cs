using Creature;
using UnityEngine;

/// <summary>
/// The scene's game script. When it wakes it hands the player and the arena's bounds to the other
/// scripts.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static PlayerType2 MainPlayer;
    /// <summary>
    /// [0] max x, [1] min x, [2] max y, [3] min y.
    /// </summary>
    public static float[] bounderies;
    public static bool isChallengeMode;

    [SerializeField] PlayerType2 player;
    [SerializeField] float[] arena;

    private void Awake()
    {
        MainPlayer = player;
        bounderies = arena;
    }

    /// <summary>
    /// A whole number from 0 to 9.
    /// </summary>
    public static int GetRandomValue()
    {
        return Random.Range(0, 10);
    }
}
