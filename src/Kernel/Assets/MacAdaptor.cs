/*
 * Keeps one shared instance that holds the first non-empty physical address string among the
 * network interfaces; Reset reads it again.
 */
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.WebSockets;

namespace Heteroptera.Kernel.Assets
{
    public class MacAdaptor
    {
        private static MacAdaptor? _instance;

        private static string MAC ()
        {
            // Interfaces without an address give "", which is skipped. If all are empty or there
            // are none, the result is null.
            return NetworkInterface
                .GetAllNetworkInterfaces ()
                .Select (i => i.GetPhysicalAddress ().ToString ())
                .FirstOrDefault (i => i != "");
        }


        private MacAdaptor ()
        {
            Value = MAC ();
        }

        public static MacAdaptor Create ()
        {

            // The first call creates the instance and later calls return the same one.
            return _instance ??= new MacAdaptor ();
        }

        public void Reset ()
        {
            Value = MAC ();
        }

        public string? Value { get; set; }
        /// <summary>
        /// Falls back to "FFFFFFFF" when no address was found.
        /// </summary>
        public string SafeValue => Value ?? "FFFFFFFF";


    }
}
