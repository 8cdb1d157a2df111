/*
 * Message object carrying only a settable integer ID.
 */
namespace My.Commands.Core
{
    public class DefaultMessage
    {
        public DefaultMessage()
        {
        }

        public int ID
        {
            get;
            set;
        }
    }
}
