/*
 * Holds two public strings, res and data, with no behaviour.
 */
namespace Heteroptera.Kernel.Networking
{
    public class Response
    {
        public string res;
        public string data;
    }
}
