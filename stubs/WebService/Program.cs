// Console entry of the stand-in of the app's SOAP web service, which cannot be had here.
namespace PelvaVik.WebService;

internal static class Program
{
    static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8099;
        using var servis = new SoapStandIn(args.Length > 1 ? args[1] : null);
        servis.Start(port);
        Console.WriteLine($"PelvaVik web service stand-in: {servis.Url}");
        var bitti = new ManualResetEvent(false);
        Console.CancelKeyPress += (_, e) => { e.Cancel = true; bitti.Set(); };
        if (!Console.IsInputRedirected)
            new Thread(() => { while (Console.ReadLine() != null) { } bitti.Set(); }) { IsBackground = true }.Start();
        bitti.WaitOne();
    }
}
