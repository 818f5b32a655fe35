// The start program: a plain stand-in for the phone that runs the app on this machine (see Telefon).
// Flags: --ios (the phone reports iOS), --offline (it starts with no internet). Without PELVAVIK_WS it starts the web service stand-in in this process on a free loopback port.
using PelvaVik.Phone;
using PelvaVik.WebService;

Console.OutputEncoding = System.Text.Encoding.UTF8;
SoapStandIn servis = null;
if (Environment.GetEnvironmentVariable("PELVAVIK_WS") == null)
{
    servis = new SoapStandIn();
    servis.Start(0);
    Environment.SetEnvironmentVariable("PELVAVIK_WS", servis.Url);
    Console.WriteLine("Web service stand-in: " + servis.Url);
}
var telefon = new Telefon();
telefon.Baslat(ios: args.Contains("--ios"), internetVar: !args.Contains("--offline"));
Console.WriteLine("Type 'help' for the commands.");
string satir;
while ((satir = Console.ReadLine()) != null && satir.Trim() != "quit")
{
    if (satir.Trim() != "") telefon.Komut(satir);
}
servis?.Dispose();
