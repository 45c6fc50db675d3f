// Starts the game as Unity would: loads the scene, presses the menu's challenge button and runs
// the player loop for the seconds given (20 by default), printing the game's state each second.
using System.Linq;
using Creature;
using UnityEngine;

Arena.Load();
ChallangesHandler.instance.StartChallenge();
int seconds = args.Length > 0 ? int.Parse(args[0]) : 20;
for (int s = 1; s <= seconds; s++)
{
    Host.Run(1);
    PlayerType2 player = GameManager.MainPlayer;
    AIPlayer[] rivals = Object.FindObjectsOfType<AIPlayer>();
    int near = rivals.Count(r => (r.transform.position - player.transform.position).magnitude < 5);
    Debug.Log($"[{s} s] player {player.transform.position} score {player.score} kills {player.kills}, "
        + $"rivals {rivals.Length} ({near} near the player), timer '{Arena.Timer.text}', coins {PlayerPrefs.GetInt(GameEnums.coins)}");
}
