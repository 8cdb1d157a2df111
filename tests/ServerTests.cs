/*
 * Integration tests talk through real client sockets to one server on port 20120. The static
 * constructor starts that server once and every test shares it. Each exchange checks the single
 * frame it reads back.
 */
using System.Net.WebSockets;
using System.Text;
using My.WebSocketServer;
using Xunit;

public class ServerTests
{
	static readonly MyServer server;

	static ServerTests(){
		server = Program.Start(20120);
	}

	static async Task<ClientWebSocket> Connect(string cookie = null){
		ClientWebSocket client = new();
		client.Options.SetRequestHeader("Cookie", cookie);
		await client.ConnectAsync(new Uri("ws://localhost:20120/"), default);
		return client;
	}

	static async Task<string> Ask(ClientWebSocket client, params string[] texts){
		foreach(string text in texts){
			await client.SendAsync(Encoding.UTF8.GetBytes(text), WebSocketMessageType.Text, true, default);
		}
		byte[] buffer = new byte[1024];
		// Waits up to nine seconds for one frame. A close frame gives null, which the tests use to
		// assert that the server ended the session.
		WebSocketReceiveResult result = await client.ReceiveAsync(buffer, new CancellationTokenSource(9000).Token);
		return result.MessageType == WebSocketMessageType.Close ? null : Encoding.UTF8.GetString(buffer, 0, result.Count);
	}

	[Fact]
	public async Task PlainTextAndLoginAnswerTheKey(){
		ClientWebSocket client = await Connect();
		// The reply to unmatched text is expected to read like "System: KEY => hi", so its second
		// word is the session key.
		string key = (await Ask(client, "hi")).Split(' ')[1];
		Assert.Equal("LOGIN \"" + key + "\"", await Ask(client, "LOGIN {\"ID\":7,\"Name\":\"amy\"}"));
		// Only one frame is read, so the bare LOGIN must send nothing before the reply to hi.
		Assert.Equal("System: " + key + " => hi", await Ask(client, "LOGIN", "hi"));
	}

	[Fact]
	public async Task LogoutClosesOnlyWithJson(){
		ClientWebSocket client = await Connect();
		Assert.NotNull(await Ask(client, "LOGOUT", "hi"));
		Assert.Null(await Ask(client, "LOGOUT {}"));
	}

	[Fact]
	public async Task HandshakeCookiesLandInMySession(){
		TaskCompletionSource<MySession> connected = new();
		server.NewSessionConnected += session => connected.TrySetResult(session);
		await Connect("classId=5; userID=42");
		MySession session = await connected.Task;
		Assert.Equal(5, session.ClassId);
		Assert.Equal(42, session.UserId);
	}

	[Fact]
	public async Task BinaryFrameIsClosed(){
		ClientWebSocket client = await Connect();
		await client.SendAsync(new byte[1], WebSocketMessageType.Binary, true, default);
		Assert.Null(await Ask(client));
	}

	[Theory]
	[InlineData("POPULATE-7")]
	[InlineData("GET_STATUS-3")]
	public async Task AsyncCommandsAnswerTheirToken(string name){
		// "POPULATE-7 {}" splits into the name POPULATE and the token 7, and the reply must echo
		// that token.
		Assert.Equal(name + " {\"Response\":true}", await Ask(await Connect(), name + " {}"));
	}
}
