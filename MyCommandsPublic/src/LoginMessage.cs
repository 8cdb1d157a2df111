/*
 * Login request body: a name and a password, added to the ID inherited from DefaultMessage.
 */
using My.Commands.Core;

namespace My.Commands.Public
{
    public class LoginMessage : DefaultMessage
    {
        public string Name { get; set; }
        public string Password { get; set; }
    }
}
