// Stand-in for the push-registration PHP server that Google_Push talks to: it listens on loopback,
// registers devices in two stages and answers in the server's JSON. Stage one (userDataURL) takes
// the device's data and answers "success" with the gameId and userId that it assigns, the same
// userId again for a device it knows, or "error" when a device field is missing; stage two
// (fcmURL) takes the userId and gameId and answers whether they are registered.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;

public class PushServer
{
    static readonly string[] deviceFields = { "deviceId", "deviceName", "ramSize", "osVersion", "packageName", "userType" };

    readonly HttpListener listener = new HttpListener();
    readonly Dictionary<string, string> users = new Dictionary<string, string>();
    readonly Dictionary<string, string> games = new Dictionary<string, string>();

    public string userDataURL;
    public string fcmURL;

    // Port 0 takes a free one.
    public static PushServer Start(int port)
    {
        if (port == 0)
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
        }
        PushServer server = new PushServer();
        string root = "http://127.0.0.1:" + port + "/";
        server.userDataURL = root + "userdata.php";
        server.fcmURL = root + "fcm.php";
        server.listener.Prefixes.Add(root);
        server.listener.Start();
        new Thread(server.Serve) { IsBackground = true }.Start();
        return server;
    }

    public void Stop()
    {
        listener.Close();
    }

    // A request that fails, a client dropping its connection or Stop closing the listener under
    // it, ends only that request; the loop ends once the listener is closed.
    void Serve()
    {
        while (listener.IsListening)
        {
            try
            {
                HttpListenerContext context = listener.GetContext();
                NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
                string answer;
                lock (users)
                {
                    answer = context.Request.Url.AbsolutePath == "/userdata.php" ? Register(form) : Confirm(form);
                }
                byte[] body = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
            catch (Exception e) when (e is HttpListenerException || e is InvalidOperationException || e is IOException)
            {
            }
        }
    }

    string Register(NameValueCollection form)
    {
        foreach (string field in deviceFields)
        {
            if (string.IsNullOrEmpty(form[field])) return "{\"status\":\"error\",\"message\":\"" + field + " is missing\"}";
        }
        if (!games.TryGetValue(form["packageName"], out string gameId)) games[form["packageName"]] = gameId = (games.Count + 1).ToString();
        if (!users.TryGetValue(form["deviceId"], out string userId)) users[form["deviceId"]] = userId = (users.Count + 1).ToString();
        return "{\"status\":\"success\",\"gameId\":\"" + gameId + "\",\"userId\":\"" + userId + "\"}";
    }

    string Confirm(NameValueCollection form)
    {
        bool known = users.ContainsValue(form["userId"] ?? "") && games.ContainsValue(form["gameId"] ?? "");
        return known ? "{\"status\":\"success\"}" : "{\"status\":\"error\",\"message\":\"unknown user or game\"}";
    }
}
