using System.Net;
using System.Net.Sockets;

// The stand-in, started once in this process on a free loopback port.
public static class Service
{
    public static readonly string Address = Start();

    /// <summary>
    /// The port is freed right away, so another process could take it before use. The address has
    /// no trailing slash.
    /// </summary>
    public static string FreeAddress()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return "http://127.0.0.1:" + port;
    }

    // A server that answers every request with 503 and an empty body.
    public static string Unavailable()
    {
        string address = FreeAddress();
        var listener = new HttpListener();
        listener.Prefixes.Add(address + "/");
        listener.Start();
        // The loop never ends; the listener lives as long as the test process.
        Task.Run(async () => { while (true) { var context = await listener.GetContextAsync(); context.Response.StatusCode = 503; context.Response.Close(); } });
        return address;
    }

    static string Start()
    {
        string address = FreeAddress();
        StandIn.Start(address + "/");
        return address;
    }
}
