// Stand-in for the game's account API server (not the real service): one in-memory member store for both API hosts.
using System.Collections.Concurrent;
using System.Security.Cryptography;

namespace AccountServer
{
    public static class AccountServerHost
    {
        private static readonly string[] RegisterFields = { "fullname", "email", "password", "birth_date", "gender" };

        public static WebApplication Build(string[] args)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            WebApplication app = builder.Build();

            // Fresh store per app; requests for either API host land here (routing is by path only).
            var members = new ConcurrentDictionary<string, Dictionary<string, string>>(StringComparer.Ordinal);

            app.MapPost("/mobile/members/register", async (HttpRequest request) =>
            {
                IFormCollection form = await request.ReadFormAsync();
                var member = new Dictionary<string, string>();
                foreach (string field in RegisterFields)
                {
                    string value = form[field].ToString();
                    if (string.IsNullOrEmpty(value))
                    {
                        return Fail(field + " is required");
                    }
                    member[field] = value;
                }
                if (!members.TryAdd(member["email"], member))
                {
                    return Fail("Email already registered");
                }
                return Results.Json(new Dictionary<string, object> { ["status"] = true, ["message"] = "Member registered" });
            });

            app.MapPost("/mobile/signs/login", async (HttpRequest request) =>
            {
                IFormCollection form = await request.ReadFormAsync();
                string email = form["email"].ToString();
                if (string.IsNullOrEmpty(email))
                {
                    email = form["username"].ToString();
                }
                string password = form["password"].ToString();
                if (string.IsNullOrEmpty(email)
                    || !members.TryGetValue(email, out Dictionary<string, string> member)
                    || member["password"] != password)
                {
                    return Fail("Invalid email or password");
                }
                return Results.Json(new Dictionary<string, object>
                {
                    ["access_token"] = NewToken(),
                    ["expires_in"] = 3600,
                    ["token_type"] = "Bearer",
                    ["scope"] = "member",
                    ["refresh_token"] = NewToken()
                });
            });

            return app;
        }

        private static IResult Fail(string message)
        {
            return Results.Json(new Dictionary<string, object> { ["status"] = false, ["message"] = message });
        }

        private static string NewToken()
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(20)).ToLowerInvariant();
        }
    }
}
