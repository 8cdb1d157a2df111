/*
 * Handles a logout request by closing the caller's WebSocket session, without sending any reply
 * before the connection is closed.
 */
using SuperSocket.SocketBase;
using SuperWebSocket;
using System;
using SuperWebSocket.SubProtocol;
using My.Commands.Core;

namespace My.Commands.Private
{
    /// <summary>
    /// 注销并断开连接
    /// </summary>
    public class LOGOUT : JsonSubCommand<DefaultMessage>
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public LOGOUT()
        {
        }

        /// <summary>
        /// 执行指定的子协议命令。
        /// </summary>
        /// <param name="session">当前会话。</param>
        /// <param name="requestInfo">请求的子协议数据。</param>
        protected override void ExecuteJsonCommand(WebSocketSession session, DefaultMessage requestInfo)
        {
            // A null request throws before Close runs, so the session stays open in that case and
            // the caller sees an exception instead.
            if (requestInfo == null)
            {
                throw new ArgumentNullException("requestInfo");
            }

            //断开连接
            session.Close();
        }
    }
}
