/*
 * Shared fixture for the "Server" collection. InitializeAsync builds a temporary SQLite file from
 * the SQL script, starts the built gRPC server on it as a dotnet child process, and polls until
 * the server answers. Tests then call the server through Client or run the console client with
 * RunClient. DisposeAsync stops the server and deletes the file. Program paths come from the
 * folder holding the solution file and the test assembly's build configuration, so the programs
 * must be built in that same configuration beforehand.
 */
using System.Diagnostics;
using System.Reflection;
using Bundesligaproto;
using Grpc.Net.Client;
using Microsoft.Data.Sqlite;
using Xunit;

namespace Bundesliga.Tests;

/// <summary>
/// Creates the stand-in database from stubs/bundesliga-sqlite.sql and starts the built server on it
/// with the settings the README uses, listening on http://localhost:5000 from its appsettings.json.
/// </summary>
public sealed class ServerFixture : IAsyncLifetime
{
    private static readonly string RepoRoot = FindRepoRoot();
    /// <summary>
    /// The configuration name becomes a folder under bin in ProgramPath.
    /// </summary>
    private static readonly string Configuration =
        typeof(ServerFixture).Assembly.GetCustomAttribute<AssemblyConfigurationAttribute>()!.Configuration;

    /// <summary>
    /// A new file name for each fixture keeps concurrent test runs from sharing a database.
    /// </summary>
    private readonly string _databasePath = Path.Combine(Path.GetTempPath(), $"bundesliga-{Guid.NewGuid():N}.db");
    private Process? _server;
    private GrpcChannel? _channel;

    public BundesligaProtoService.BundesligaProtoServiceClient Client { get; private set; } = null!;

    public async Task InitializeAsync()
    {
        // The script is run and the connection closed before the server opens the file.
        using (var connection = new SqliteConnection($"Data Source={_databasePath}"))
        {
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = File.ReadAllText(Path.Combine(RepoRoot, "stubs", "bundesliga-sqlite.sql"));
            command.ExecuteNonQuery();
        }

        _server = Start(ProgramPath("001_BundesligaGrpcCommunication", "Bundesliga.Grpc.Communication"),
            "--DatabaseProvider=Sqlite", $"--ConnectionStrings:Bundesliga=Data Source={_databasePath}");
        // Drains the server's redirected output, so a full pipe buffer cannot stall the server.
        _server.BeginOutputReadLine();

        _channel = GrpcChannel.ForAddress("http://localhost:5000");
        Client = new BundesligaProtoService.BundesligaProtoServiceClient(_channel);

        // Attempts 0 to 99 swallow the error and wait 200 ms, about 20 seconds in all. The error
        // of attempt 100, or of any attempt after the server has exited, is thrown.
        for (int attempt = 0; ; attempt++)
        {
            try
            {
                await Client.GetMaxSaisonEndYearAsync(new MaxSaisonEndyearRequest());
                return;
            }
            catch (Exception) when (attempt < 100 && !_server.HasExited)
            {
                await Task.Delay(200);
            }
        }
    }

    /// <summary>
    /// Runs the built console client from its own folder, so it reads its own appsettings.json,
    /// feeds it the given input and returns what it printed.
    /// </summary>
    public async Task<string> RunClient(string input, params string[] args)
    {
        // Standard input is redirected, so closing it after the write tells the client that no
        // more input will come.
        using var client = Start(ProgramPath("004_BundesligaGrpcClientHttps", "Bundesliga.GrpcClient.Https"), args);
        await client.StandardInput.WriteAsync(input);
        client.StandardInput.Close();
        // Output is read to its end before waiting for exit, so the client cannot block on a full
        // output pipe. A client still running after 60 seconds makes WaitForExitAsync throw.
        string output = await client.StandardOutput.ReadToEndAsync();
        using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(60));
        await client.WaitForExitAsync(timeout.Token);
        return output;
    }

    public async Task DisposeAsync()
    {
        _channel?.Dispose();
        if (_server != null)
        {
            // Kills the whole process tree, so no child of the dotnet host keeps running or holds
            // the database.
            _server.Kill(entireProcessTree: true);
            await _server.WaitForExitAsync();
            _server.Dispose();
        }
        // Pooled connections can keep the file open, so they are released before the delete.
        SqliteConnection.ClearAllPools();
        File.Delete(_databasePath);
    }

    private static Process Start(string dll, params string[] args)
    {
        // Redirecting the streams requires UseShellExecute to be false.
        var startInfo = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false
        };
        startInfo.ArgumentList.Add(dll);
        foreach (string arg in args)
            startInfo.ArgumentList.Add(arg);
        return Process.Start(startInfo)!;
    }

    /// <summary>
    /// Builds the path to the built program, e.g.
    /// &lt;root&gt;/001_BundesligaGrpcCommunication/src/bin/&lt;configuration&gt;/net10.0/Bundesliga.Grpc.Communication.dll.
    /// </summary>
    private static string ProgramPath(string part, string assembly) =>
        Path.Combine(RepoRoot, part, "src", "bin", Configuration, "net10.0", assembly + ".dll");

    /// <summary>
    /// Walks up from the test output folder to the folder that holds Bundesliga.sln.
    /// </summary>
    private static string FindRepoRoot()
    {
        var directory = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(directory.FullName, "Bundesliga.sln")))
            directory = directory.Parent!;
        return directory.FullName;
    }
}

/// <summary>
/// Every class marked [Collection("Server")] shares one ServerFixture instance, and xUnit runs
/// those classes one after another.
/// </summary>
[CollectionDefinition("Server")]
public class ServerCollection : ICollectionFixture<ServerFixture>
{
}
