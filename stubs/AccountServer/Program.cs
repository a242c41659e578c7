// Stand-in for the game's account API server (not the real service): one in-memory member store for both API hosts.
AccountServer.AccountServerHost.Build(args).Run();
