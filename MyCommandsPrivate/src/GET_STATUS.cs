/*
 * Handles a status request by replying with a JSON response that carries the calling session's
 * connection state, sent back along with the request's token.
 */
using SuperSocket.SocketBase;
using SuperWebSocket;
using System.Collections.Concurrent;
using SuperWebSocket.SubProtocol;
using My.Commands.Core;

namespace My.Commands.Private
{
    public class GET_STATUS : AsyncJsonSubCommand<DefaultMessage>
    {
        public GET_STATUS()
        {
        }

        protected override void ExecuteAsyncJsonCommand(WebSocketSession session, string token, DefaultMessage requestInfo)
        {
            // A null request is rejected with an exception before any reply is sent.
            if (requestInfo == null)
            {
                throw new ArgumentNullException("requestInfo");
            }
            SendJsonResponse(session, token, new DefaultResponse(session.Connected));
        }
     }
}
