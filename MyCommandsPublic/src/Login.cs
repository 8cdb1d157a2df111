/*
 * Answers a login sub-command: a null parsed message throws, otherwise the ID and name are logged
 * and the session's identity key is sent back.
 */
using System;
using My.Commands;
using My.Commands.Core;
using SuperSocket.SocketBase;
using SuperWebSocket;
using SuperWebSocket.SubProtocol;

namespace My.Commands.Public
{
    public class LOGIN : JsonSubCommand<LoginMessage>
    {
        protected override void ExecuteJsonCommand(WebSocketSession session, LoginMessage loginInfo)
        {
            if (loginInfo == null)
            {
                throw new ArgumentNullException("loginInfo");
            }
            // The password is not written to the log.
            session.Logger.LogInfo(loginInfo.ID + " : " + loginInfo.Name);
            SendJsonResponse(session, session.IdentityKey);
        }
    }
}
