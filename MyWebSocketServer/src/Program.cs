/*
 * Runs the WebSocket server on the port from the first argument or 2012, with commands found in
 * the LOGIN and LOGOUT assemblies, until ENTER.
 */
using My.Commands.Private;
using My.Commands.Public;

namespace My.WebSocketServer{
	public class Program
	{
		public static void Main(string[] args){
			MyServer server = Start(args.Length > 0 ? Int32.Parse(args[0]) : 2012);
			Console.WriteLine("Listening; ENTER stops.");
			Console.ReadLine();
			server.Stop();
		}

		public static MyServer Start(int port){
			MyServer server = new MyServer();
			server.Setup(port, typeof(LOGIN).Assembly, typeof(LOGOUT).Assembly);
			server.Start();
			return server;
		}
	}
}
