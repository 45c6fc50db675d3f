using System.Collections;
using UnityEngine;

namespace Creature
{
    /// <summary>
    /// A rival creature. AiHandler sends it after the player with ChasePlayer.
    /// </summary>
    public class AIPlayer : BasePlayer
    {
        float chaseTime = 3;

        /// <summary>
        /// Steers at the player for chaseTime seconds. It ends early once either leaves play.
        /// </summary>
        public IEnumerator ChasePlayer()
        {
            float time = 0;
            while (time < chaseTime && isActive && GameManager.MainPlayer.isActive)
            {
                // A creature moves against Direction, so Direction points from the player to it.
                Direction = (transform.position - GameManager.MainPlayer.transform.position).normalized;
                yield return null;
                time += Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// AiHandler_Dummy's creature.
    /// </summary>
    public class AIPlayer_Dummy : AIPlayer
    {
    }
}
