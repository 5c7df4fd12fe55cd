/*
 * Argument guards: IsNull throws ArgumentNullException for null, and IsNullOrWhiteSpace throws
 * ArgumentException for null, empty or whitespace-only text.
 */
using System;

namespace TorlaVex.AudioClips.Core.Tools
{
    /// <summary>
    /// 参数校验
    /// </summary>
    public static class Verify
    {
        public static void IsNull(object value, string name)
        {
            if (value == null) throw new ArgumentNullException(name);
        }

        public static void IsNullOrWhiteSpace(string value, string name)
        {
            if (string.IsNullOrWhiteSpace(value)) throw new ArgumentException($"{name} is null or white space.", name);
        }
    }
}
