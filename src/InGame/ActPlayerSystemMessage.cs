/*
 * Shows a system-styled message for 1.5 seconds as a player act; its record is
 * PlayerActRecord.Discard rather than a typed act record.
 */
using System.Collections;

namespace InGame
{
    public class ActPlayerSystemMessage : ActPlayerBase
    {
        private string _message;

        public ActPlayerSystemMessage(Player player, string message) : base(player)
        {
            _message = message;
        }

        protected override IEnumerator Run(MainSystem sys)
        {
            sys.Message(MessageManager.MessageSystem(_message));
            yield return new UnityEngine.WaitForSeconds(1.5f);
        }

        public override PlayerActRecord ToPlayerActRecord() => PlayerActRecord.Discard;
    }
}
