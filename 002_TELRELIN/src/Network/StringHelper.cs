/*
 * Defines a string-parameter helper whose GetStringParam returns false for every input, leaving
 * dst untouched.
 */
namespace TELRELIN.Network
{
    public class StringHelper
    {
        public StringHelper()
        {
        }

        public static bool GetStringParam(string srcstr, string keyword, ref int dst)
        {
            return false;
        }
    }
}
