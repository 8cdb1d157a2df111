/*
 * Echoes each text message back to the session that sent it, prefixed with that session's identity
 * key, after logging it at debug level.
 */
using System;

using SuperWebSocket;
using SuperSocket.SocketBase;

namespace My.WebSocketServer{
	/// <summary>
	/// Description of MyWebSocketServer.
	/// </summary>
	public class MyServer:WebSocketServer<MySession>
	{
		public MyServer(){
			// Subscribing here means every instance echoes messages with no further setup.
			NewMessageReceived += HandleNewMessageReceived;
		}
		
		private void HandleNewMessageReceived(WebSocketSession session, string message){
			if(message == null){
				throw new ArgumentNullException("message");
			}
			if(session == null){
				throw new ArgumentNullException("session");
			}
			Logger.LogDebug("command " + message + " [" + session.IdentityKey + "]");
			
			session.SendResponse("System: " + session.IdentityKey + " => " + message);
		}
	}
}
