// Stand-in for the backend Web API: routes /api/{controller}/{action} to the controller classes here.
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Stubs.Server.Controllers;

namespace Stubs.Server
{
    public static class ServerHost
    {
        /// <summary>
        /// Builds the server with a fresh store from the seed files; tests pass --urls with a free port.
        /// </summary>
        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var store = new Store(Path.Combine(AppContext.BaseDirectory, "Seed"));
            builder.Services.AddSingleton(store);
            var app = builder.Build();
            // A doubled slash after the host ("//files/x", where a page puts "/" after a URL that
            // already ends in one) is served as a web server serves it.
            app.Use((context, next) =>
            {
                if (context.Request.Path.Value?.StartsWith("//") == true) context.Request.Path = context.Request.Path.Value.Substring(1);
                return next();
            });
            app.UseRouting();
            app.Map("/api/{controller}/{action}", context => Dispatch(context, store));
            app.MapGet("/files/{name}", context => Results.File(store.FilePath((string)context.Request.RouteValues["name"])).ExecuteAsync(context));
            return app;
        }

        private static async Task Dispatch(HttpContext context, Store store)
        {
            string controller = (string)context.Request.RouteValues["controller"];
            string action = (string)context.Request.RouteValues["action"];
            Type type = typeof(ServerHost).Assembly.GetTypes().FirstOrDefault(t => t.Name.Equals(controller + "Controller", StringComparison.OrdinalIgnoreCase));
            MethodInfo method = type?.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                .FirstOrDefault(m => m.Name.Equals(action, StringComparison.OrdinalIgnoreCase));
            if (method == null)
            {
                context.Response.StatusCode = 404;
                await context.Response.WriteAsync($"No action {controller}/{action}");
                return;
            }

            var instance = (BaseController)Activator.CreateInstance(type);
            instance.Store = store;
            instance.Request = context.Request;
            object result;
            try
            {
                lock (store)
                {
                    result = method.Invoke(instance, Arguments(method, context.Request));
                }
            }
            catch (TargetInvocationException e) when (e.InnerException is Refusal refusal)
            {
                result = new { Result = new { Status = 0, refusal.Message } };
            }
            if (Environment.GetEnvironmentVariable("STUB_TRACE") == "1") Console.WriteLine($"{controller}/{action} -> {JsonConvert.SerializeObject(result)}");
            context.Response.ContentType = "application/json";
            await context.Response.WriteAsync(JsonConvert.SerializeObject(result));
        }

        /// <summary>
        /// A POST body is read as JSON into the action's one parameter; a multipart form gives its
        /// "credential" part to it and the file to an IFormFile parameter; a GET fills string
        /// parameters from the query string.
        /// </summary>
        private static object[] Arguments(MethodInfo method, HttpRequest request)
        {
            IFormCollection form = request.HasFormContentType ? request.ReadFormAsync().Result : null;
            string body = form != null ? form["credential"].ToString()
                : request.Method == "POST" ? new StreamReader(request.Body).ReadToEndAsync().Result : null;
            return method.GetParameters().Select(p =>
            {
                if (p.ParameterType == typeof(IFormFile)) return form?.Files.FirstOrDefault();
                if (p.ParameterType == typeof(string) && request.Query.ContainsKey(p.Name)) return request.Query[p.Name].ToString();
                if (string.IsNullOrEmpty(body)) return p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null;
                return JToken.Parse(body).ToObject(p.ParameterType);
            }).ToArray();
        }
    }
}
