// Stand-in of ours for SuperSocket and SuperWebSocket, which no registry serves.
using System.Collections.Specialized;
using System.Net;
using System.Net.WebSockets;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using SuperSocket.SocketBase;

namespace SuperSocket.SocketBase{
	public class Logger
	{
		public void LogDebug(string message){ Console.WriteLine("DEBUG " + message); }
		public void LogInfo(string message){ Console.WriteLine("INFO " + message); }
		public void LogError(Exception error){ Console.WriteLine("ERROR " + error); }
	}
}

namespace SuperWebSocket.Protocol{
	public interface IWebSocketFragment
	{
		string Key{ get; }
	}
}

namespace SuperWebSocket{
	record Fragment(string Key):Protocol.IWebSocketFragment;

	public abstract class SubCommand
	{
		internal abstract void Execute(WebSocketSession session, string token, string json);
	}

	public class WebSocketSession
	{
		internal WebSocket Socket;
		public string IdentityKey{ get; } = Guid.NewGuid().ToString("N");
		public NameValueCollection Cookies{ get; } = new();
		public Logger Logger{ get; } = new();
		public bool Connected => Socket.State == WebSocketState.Open;

		public void SendResponse(string message){
			lock(this) Socket.SendAsync(Encoding.UTF8.GetBytes(message), WebSocketMessageType.Text, true, default).Wait();
		}

		public void Close(){
			lock(this) Socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, default).Wait();
		}

		protected internal virtual void OnHandShaked(){
		}

		public virtual void HandleUnknownCommand(Protocol.IWebSocketFragment cmdInfo){
			Close();
		}
	}

	public class WebSocketServer<TWebSocketSession> where TWebSocketSession:WebSocketSession, new()
	{
		readonly HttpListener listener = new();
		readonly Dictionary<string, SubCommand> commands = new();
		public Logger Logger{ get; } = new();
		public event Action<TWebSocketSession> NewSessionConnected;
		public event Action<TWebSocketSession, string> NewMessageReceived;

		public void Setup(int port, params Assembly[] assemblies){
			listener.Prefixes.Add("http://*:" + port + "/");
			foreach(Type type in assemblies.SelectMany(a => a.GetTypes()).Where(t => t.IsSubclassOf(typeof(SubCommand)))){
				commands[type.Name] = (SubCommand)Activator.CreateInstance(type);
			}
		}

		public void Start(){
			listener.Start();
			Task.Run(async () => { while(true) Serve(await listener.GetContextAsync()); });
		}

		public void Stop(){
			listener.Stop();
		}

		async void Serve(HttpListenerContext context){
			TWebSocketSession session = new TWebSocketSession();
			try{
				foreach(Cookie cookie in context.Request.Cookies){
					session.Cookies[cookie.Name] = cookie.Value;
				}
				session.Socket = (await context.AcceptWebSocketAsync(null)).WebSocket;
				session.OnHandShaked();
				NewSessionConnected?.Invoke(session);
				byte[] buffer = new byte[4096];
				MemoryStream message = new();
				WebSocketReceiveResult result;
				while((result = await session.Socket.ReceiveAsync(buffer, default)).MessageType != WebSocketMessageType.Close){
					message.Write(buffer, 0, result.Count);
					if(!result.EndOfMessage){
						continue;
					}
					if(result.MessageType == WebSocketMessageType.Text){
						Handle(session, Encoding.UTF8.GetString(message.ToArray()));
					}else{
						// Binary frames reach HandleUnknownCommand here and so close the session.
						// SuperWebSocket instead raises its NewDataReceived event for binary data.
						session.HandleUnknownCommand(new Fragment(result.MessageType.ToString()));
					}
					message.SetLength(0);
				}
				if(session.Socket.State == WebSocketState.CloseReceived){
					session.Close();
				}
			}catch(Exception e){
				Logger.LogError(e);
			}
		}

		// NAME[-TOKEN] [JSON]
		void Handle(TWebSocketSession session, string message){
			string name = message.Split(' ')[0];
			string[] head = name.Split('-', 2);
			try{
				if(commands.TryGetValue(head[0], out SubCommand command)){
					command.Execute(session, head.ElementAtOrDefault(1), message.Substring(name.Length));
				}else{
					NewMessageReceived?.Invoke(session, message);
				}
			}catch(Exception e){
				Logger.LogError(e);
			}
		}
	}
}

namespace SuperWebSocket.SubProtocol{
	public abstract class JsonSubCommand<T>:SubCommand
	{
		internal override void Execute(WebSocketSession session, string token, string json){
			ExecuteJsonCommand(session, JsonConvert.DeserializeObject<T>(json));
		}

		protected abstract void ExecuteJsonCommand(WebSocketSession session, T requestInfo);

		protected void SendJsonResponse(WebSocketSession session, object content){
			session.SendResponse(GetType().Name + " " + JsonConvert.SerializeObject(content));
		}
	}

	public abstract class AsyncJsonSubCommand<T>:SubCommand
	{
		internal override void Execute(WebSocketSession session, string token, string json){
			Task.Run(() => ExecuteAsyncJsonCommand(session, token, JsonConvert.DeserializeObject<T>(json))).ContinueWith(task => session.Logger.LogError(task.Exception), TaskContinuationOptions.OnlyOnFaulted);
		}

		protected abstract void ExecuteAsyncJsonCommand(WebSocketSession session, string token, T requestInfo);

		protected void SendJsonResponse(WebSocketSession session, string token, object content){
			session.SendResponse(GetType().Name + "-" + token + " " + JsonConvert.SerializeObject(content));
		}
	}
}
