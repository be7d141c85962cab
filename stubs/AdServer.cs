// Stand-in for the ad server, on this machine: dotnet run --file stubs/AdServer.cs -- FOLDER PORT
// GET /mobileServe answers FOLDER/<slot_uid>.json, any other path the folder's file of that name, else 404; any host.
#:sdk Microsoft.NET.Sdk.Web
#:property Nullable=disable
#:property EnableDefaultRunWorkingDirectory=false
using Microsoft.AspNetCore.Http.Extensions;

var app = WebApplication.Create();
app.Run(async context => {
	HttpRequest request = context.Request;
	Console.WriteLine(request.GetDisplayUrl());
	string name = request.Path == "/mobileServe" ? request.Query["slot_uid"] + ".json" : request.Path.Value;
	string file = Path.Combine(args[0], Path.GetFileName(name));
	if (File.Exists(file)) await context.Response.SendFileAsync(file);
	else context.Response.StatusCode = 404;
});
app.Run("http://127.0.0.1:" + args[1]);
