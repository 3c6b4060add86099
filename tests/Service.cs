using System.Net;
using System.Net.Sockets;

// The stand-in, started once in this process on a free loopback port.
public static class Service
{
    public static readonly string Address = Start();

    public static string FreeAddress()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return "http://127.0.0.1:" + port;
    }

    static string Start()
    {
        string address = FreeAddress();
        StandIn.Start(address + "/");
        return address;
    }
}
