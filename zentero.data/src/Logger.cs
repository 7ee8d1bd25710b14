/*
 * Holds one global logging callback, null until something assigns it.
 */
using zentero.data.json;

namespace zentero.data
{
    public static class Logger
    {
        public delegate void Lg(string message);
        public static Lg Log;
    }
}
