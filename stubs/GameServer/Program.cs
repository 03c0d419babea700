// Stand-in for the game server, which can't be had here. It listens on 127.0.0.1 (port 8080, or
// the address given as the first argument), prints the path and query of every request it gets,
// and answers a login (loginAccount.php) with a "1002|count" packet that PHP.ParketParsing reads;
// any other request gets 404. The game reaches it through http_proxy, since its URL is fixed.
using System;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

WebApplicationBuilder builder = WebApplication.CreateBuilder();
builder.Logging.ClearProviders();
WebApplication app = builder.Build();

app.Run(async context =>
{
	Console.WriteLine(context.Request.Path + context.Request.QueryString);
	if (context.Request.Path.Value.EndsWith("/loginAccount.php"))
	{
		await context.Response.WriteAsync("1002|" + context.Request.Query["count"]);
		return;
	}
	context.Response.StatusCode = 404;
});

string strAddress = args.Length > 0 ? args[0] : "http://127.0.0.1:8080";
Console.WriteLine("Game server stand-in listening on " + strAddress);
app.Run(strAddress);
