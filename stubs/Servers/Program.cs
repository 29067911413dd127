// Stand-in for the servers that the apps call: the TMC RWS back office, the microservices, the
// sign-in server, the sync gateway and the Worldpay page. One web app on this machine; each
// server is a static class with a public static Map(WebApplication) that adds its endpoints.
// Start: dotnet run --project stubs/Servers -- --urls http://127.0.0.1:5080 [--data DIR]
using System.Reflection;

var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();
foreach (var type in typeof(Program).Assembly.GetTypes())
{
    type.GetMethod("Map", BindingFlags.Public | BindingFlags.Static, new[] { typeof(WebApplication) })?.Invoke(null, new object[] { app });
}
app.Run();

public partial class Program
{
}
