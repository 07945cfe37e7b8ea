using Bundesliga.DataServer.SqlServer;
using Bundesliga.DataServer.SqlServer.Repositories.DbContextSqlServer;
using Bundesliga.DataServer.SqlServer.Services;
using Microsoft.EntityFrameworkCore;
namespace Bundesliga.Grpc.Communication;

/// <summary>
/// Starts the gRPC server. The setting DatabaseProvider=Sqlite selects the SQLite stand-in for
/// SQL Server; both read the connection string ConnectionStrings:Bundesliga.
/// </summary>
public class Startup
{
    public static void Main(string[] args)
    {
        // appsettings.json is read from the program's own folder, wherever it is started from.
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });

        builder.Services.AddGrpc();
        builder.Services.AddDbContext<BundesligaDbContextSqlServer>(options =>
        {
            string? connectionString = builder.Configuration.GetConnectionString("Bundesliga");
            if (builder.Configuration["DatabaseProvider"] == "Sqlite")
                options.UseSqlite(connectionString);
            else
                options.UseSqlServer(connectionString);
        });
        builder.Services.AddScoped<BundesligaRepositorySqlServer>();
        builder.Services.AddScoped<ErgebnisService>();

        var app = builder.Build();
        app.MapGrpcService<BundesligaService>();
        app.Run();
    }
}
