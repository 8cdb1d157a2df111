using System;
using System.Net.WebSockets;
using System.Text;
using System.Threading.Tasks;
using My.WebSocketServer;
using Xunit;

public class ServerTests
{
	static readonly MyServer server = new();

	static ServerTests(){
		server.Setup(20120, typeof(My.Commands.Public.LOGIN).Assembly, typeof(My.Commands.Private.LOGOUT).Assembly);
		server.Start();
	}

	static async Task<ClientWebSocket> Connect(){
		ClientWebSocket client = new();
		await client.ConnectAsync(new Uri("ws://localhost:20120/"), default);
		return client;
	}

	static async Task<string> Ask(ClientWebSocket client, params string[] texts){
		foreach(string text in texts){
			await client.SendAsync(Encoding.UTF8.GetBytes(text), WebSocketMessageType.Text, true, default);
		}
		byte[] buffer = new byte[1024];
		WebSocketReceiveResult result = await client.ReceiveAsync(buffer, default);
		return result.MessageType == WebSocketMessageType.Close ? null : Encoding.UTF8.GetString(buffer, 0, result.Count);
	}

	[Fact]
	public async Task PlainTextIsAnsweredWithTheKey(){
		Assert.Matches("^System: \\w+ => hello there$", await Ask(await Connect(), "hello there"));
	}

	[Fact]
	public async Task LoginAnswersTheKeyOnlyWithJson(){
		ClientWebSocket client = await Connect();
		string key = (await Ask(client, "hi")).Split(' ')[1];
		Assert.Equal("LOGIN \"" + key + "\"", await Ask(client, "LOGIN {\"ID\":7,\"Name\":\"amy\"}"));
		Assert.Equal("System: " + key + " => hi", await Ask(client, "LOGIN", "hi"));
	}

	[Fact]
	public async Task LogoutClosesOnlyWithJson(){
		ClientWebSocket client = await Connect();
		Assert.NotNull(await Ask(client, "LOGOUT", "hi"));
		Assert.Null(await Ask(client, "LOGOUT {}"));
	}

	[Theory]
	[InlineData("POPULATE-7")]
	[InlineData("GET_STATUS-3")]
	public async Task AsyncCommandsAnswerTheirToken(string name){
		Assert.Equal(name + " {\"Response\":true}", await Ask(await Connect(), name + " {}"));
	}
}
