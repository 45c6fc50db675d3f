using UnityEngine;

namespace Creature
{
    /// <summary>
    /// The player's creature. Its body running into a smaller rival kills that rival.
    /// </summary>
    public class PlayerType2 : BasePlayer
    {
        public int kills;

        /// <summary>
        /// Takes the player out of play once a challenge is met.
        /// </summary>
        public void hideplayer()
        {
            isActive = false;
            gameObject.SetActive(false);
        }

        public override void OnCollisionEnter2D(Collision2D col2d)
        {
            if (col2d.transform.tag == "Opponent" && col2d.transform.localScale.x < transform.localScale.x)
            {
                col2d.gameObject.GetComponent<BasePlayer>().GetKilled();
                kills++;
            }
        }
    }
}
