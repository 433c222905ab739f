// Stand-in for the backend Web API: `dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080`.
Stubs.Server.ServerHost.Create(args).Run();
