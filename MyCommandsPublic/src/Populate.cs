/*
 * Answers a populate sub-command whose body is a plain DefaultMessage: a null message throws, and
 * any other gets a DefaultResponse built with true.
 */
using System;
using My.Commands;
using My.Commands.Core;
using SuperSocket.SocketBase;
using SuperWebSocket;
using SuperWebSocket.SubProtocol;

namespace My.Commands.Public
{
    public class POPULATE : AsyncJsonSubCommand<DefaultMessage>
    {
        protected override void ExecuteAsyncJsonCommand(WebSocketSession session, string token, DefaultMessage requestInfo)
        {
            if (requestInfo == null)
            {
                throw new ArgumentNullException("requestInfo");
            }
            // The reply is sent with the token this call received.
            SendJsonResponse(session, token, new DefaultResponse(true));
        }
    }
}
