/*
 * A per-connection session that reads integer class and user ids from handshake cookies and logs
 * unknown commands after base handling.
 */
using System;

using SuperWebSocket;

namespace My.WebSocketServer{
	/// <summary>
	/// Description of MySession.
	/// </summary>
	public class MySession:WebSocketSession
	{
		public MySession(){
		}
		
		public Int32 ClassId{
			get;
			private set;
		}
		
		public Int32 UserId{
			get;
			private set;
		}
		
		protected override void OnHandShaked(){
			Int32 temp;
			// A cookie value that doesn't parse as an integer leaves that id at its default of 0.
			if(Int32.TryParse(Cookies["classId"], out temp)){
				this.ClassId = temp;
			}
			
			if(Int32.TryParse(Cookies["userID"], out temp)){
				this.UserId = temp;
			}
		}
		
		public override void HandleUnknownCommand(SuperWebSocket.Protocol.IWebSocketFragment cmdInfo){
			base.HandleUnknownCommand(cmdInfo);
			Logger.LogInfo( string.Format("Found one unknown command {0}!", cmdInfo.Key) );
		}
	}
}
