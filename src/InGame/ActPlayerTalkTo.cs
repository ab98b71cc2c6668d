/*
 * Starts a talk with an enemy: the enemy turns to face the player, plays its walk animation, and a
 * message naming it appears, with no wait.
 */
using System.Collections;

namespace InGame
{
    public class ActPlayerTalkTo : ActPlayerBase
    {
        Enemy _enemy;

        public ActPlayerTalkTo(Player player, Enemy enemy) : base(player)
        {
            _enemy = enemy;
        }

        protected override IEnumerator Run(MainSystem sys)
        {
            _enemy.TurnAround(Player);
            _enemy.PlayWalk();
            sys.Message(string.Format("{0} との会話", _enemy.Name));
            yield break;
        }
    }
}
