// Stand-in for the game's file server, the address that GameConfig's "fileserver" names (this machine, port 8500):
// serves the server configurations that ServiceSettingLoader downloads (002_Gunplay/ServerConfigurations) by plain HTTP GET.
using Microsoft.Extensions.FileProviders;

WebApplication app = WebApplication.Create(args);
app.UseStaticFiles(new StaticFileOptions
{
    FileProvider = new PhysicalFileProvider(Path.Combine(AppContext.BaseDirectory, "ServerConfigurations")),
    RequestPath = "/Gunplay/ServerConfigurations",
});
app.Run("http://127.0.0.1:8500");
