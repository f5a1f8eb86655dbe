// Stand-in for the game's server: an HTTP listener on 127.0.0.1 answering the API paths that the game's APIs
// constants name (handlers marked [Api] in Api/*.cs), the resource files (resources/: the version file and
// the asset bundles; utagefiles/) and the KPI reports, from its master data and its state file (read again when
// edited while it runs); the restart codes (system_code) from their causes in the state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Game.Api.Model.PlayerSignIn;
using Game.Common.Api;
using Game.Common.Api.Model;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class Server : IDisposable
    {
        private readonly string statePath;
        private readonly Dictionary<string, Func<Request, object>> routes = new Dictionary<string, Func<Request, object>>();
        private readonly HashSet<string> apiPaths;
        private HttpListener listener;
        private DateTime stateWritten;

        public State State;
        public Master Master;

        public string Url { get; private set; }

        /// <summary>
        /// tests: when true, every request is answered 503 (server down)
        /// </summary>
        public bool Offline { get; set; }

        /// <summary>
        /// the server's clock (unix seconds); the host may set the game's clock here
        /// </summary>
        public Func<int> Clock = () => (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        public Server(string stateDir)
        {
            Directory.CreateDirectory(stateDir);
            statePath = Path.Combine(stateDir, "state.json");
            State = File.Exists(statePath) ? Json.Read<State>(File.ReadAllText(statePath)) : new State();
            stateWritten = File.GetLastWriteTimeUtc(statePath);
            Master = new Master(Path.Combine(Path.GetDirectoryName(typeof(Server).Assembly.Location), "master.json"));
            apiPaths = new HashSet<string>(typeof(APIs).GetFields().Select(f => (string)f.GetValue(null)));
            foreach (MethodInfo method in typeof(Server).Assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static)))
            {
                ApiAttribute api = method.GetCustomAttribute<ApiAttribute>();
                if (api != null)
                {
                    routes.Add(api.Path, (Func<Request, object>)method.CreateDelegate(typeof(Func<Request, object>)));
                }
            }
        }

        public void Start(int port = 0)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Url = "http://127.0.0.1:" + port;
            listener = new HttpListener();
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            Task.Run(Listen);
        }

        public void Stop()
        {
            if (listener != null)
            {
                listener.Close();
                listener = null;
            }
        }

        public void Dispose()
        {
            Stop();
        }

        private async Task Listen()
        {
            HttpListener current = listener;
            while (current.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await current.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            int status = 200;
            byte[] body;
            string path = context.Request.Url.AbsolutePath.TrimStart('/');
            try
            {
                if (Offline)
                {
                    throw new ApiError(503, "server down");
                }
                if (context.Request.HttpMethod == "GET")
                {
                    body = Resources.Get(this, path);
                }
                else
                {
                    string text = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    lock (this)
                    {
                        body = Encoding.UTF8.GetBytes(Json.Write(Api(path, text, context.Request.Headers)));
                    }
                }
            }
            catch (Exception e)
            {
                ApiError error = e as ApiError;
                status = error != null ? error.Status : 500;
                body = Encoding.UTF8.GetBytes(e.Message);
                if (error == null)
                {
                    Console.Error.WriteLine("GameServer: " + path + ": " + e);
                }
            }
            try
            {
                context.Response.StatusCode = status;
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
            }
        }

        private object Api(string path, string text, System.Collections.Specialized.NameValueCollection headers)
        {
            Func<Request, object> handler;
            if (!routes.TryGetValue(path, out handler))
            {
                throw new ApiError(404, "no API " + path);
            }
            // the state file edited while the server runs is read again
            if (File.GetLastWriteTimeUtc(statePath) != stateWritten)
            {
                State = Json.Read<State>(File.ReadAllText(statePath));
                stateWritten = File.GetLastWriteTimeUtc(statePath);
            }
            Request request = new Request();
            request.Server = this;
            request.State = State;
            request.Master = Master;
            request.Body = string.IsNullOrWhiteSpace(text) ? new JObject() : JObject.Parse(text);
            request.Uuid = headers["UUID"] ?? request.Str("uuid");
            request.DeviceId = headers["Device-ID"];
            request.AccessToken = headers["Access-Token"];
            request.Now = Clock();
            request.Player = State.Find(request.Uuid, request.DeviceId);

            object answer;
            int systemCode = apiPaths.Contains(path) ? SystemCode(request, headers["Resource-Version"]) : 0;
            if (systemCode != 0)
            {
                answer = request.Answer();
            }
            else
            {
                answer = handler(request);
                File.WriteAllText(statePath, Json.Write(State, true));
                stateWritten = File.GetLastWriteTimeUtc(statePath);
            }
            SystemInfo(answer, request, systemCode);
            return answer;
        }

        /// <summary>
        /// the codes that restart the game, from their causes: 208 to a device whose player has moved to another
        /// (DEVICE_MIGRATION), 205 to a client whose resource version is not the server's
        /// </summary>
        private int SystemCode(Request request, string resourceVersion)
        {
            if (State.migrated_devices.Contains(request.DeviceId))
            {
                return 208;
            }
            if (!string.IsNullOrEmpty(resourceVersion) && resourceVersion != Resources.Version(State))
            {
                return 205;
            }
            return 0;
        }

        /// <summary>
        /// every API answer carries the system info: code, access token, server time, parameters
        /// </summary>
        private void SystemInfo(object answer, Request request, int systemCode)
        {
            SystemInfoData info = new SystemInfoData();
            info.system_code = systemCode;
            info.access_token = request.Player == null ? string.Empty : request.Player.access_token;
            info.current_time = request.Now;
            info.m_parameter = Master.Parameter;
            info.webpage_display_time = GameServer.Api.MyPage.WebpageDisplayTime(Master, request.Now);
            BELResponse bel = answer as BELResponse;
            PlayerSignInResponse signIn = answer as PlayerSignInResponse;
            if (bel != null)
            {
                bel.SYSTEM_INFO = info;
            }
            else if (signIn != null)
            {
                signIn.SYSTEM_INFO = info;
                signIn.API_INFO = signIn.API_INFO ?? new APIInfoData();
            }
        }
    }
}
