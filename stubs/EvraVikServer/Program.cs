// Stand-in for the EvraVik access control server, as a console program:
//   mono EvraVikServer.exe [address] [hrPort] [mgPort]
// serves the HR API on hrPort and the management API, its message hub and the /standin/ routes on
// mgPort, until the process is ended.
using System;
using System.Threading;

namespace EvraVik.StandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : "127.0.0.1";
            int hrPort = args.Length > 1 ? int.Parse(args[1]) : 9001;
            int mgPort = args.Length > 2 ? int.Parse(args[2]) : 9002;
            using (var server = new EvraVikServer(address, hrPort, mgPort))
            {
                server.Log = Console.WriteLine;
                Console.WriteLine("EvraVik stand-in: HR API http://{0}:{1}/, management API and hub http://{0}:{2}/", address, hrPort, mgPort);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
