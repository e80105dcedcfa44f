/*
 * Sends trace messages to System.Diagnostics.Trace under a category, by default "[RTMode]". Each
 * message is filtered against the fixed level s_Level.
 */
using System.Diagnostics;

namespace Zenledor.VDERealtime
{
  internal static class RTTraceHelper
  {
    /// <summary>
    /// With this value at 0, the overloads without a level write nothing, and the levelled
    /// overloads write only level 0.
    /// </summary>
    private static readonly uint s_Level = 0;
    private static readonly string s_DefaultCategory = "[RTMode]";

    public static void WriteLine(string message)
    {
      Trace.WriteLineIf(s_Level == 1, message, s_DefaultCategory);
    }

    public static void WriteLine(uint level, string message)
    {
      Trace.WriteLineIf(level <= s_Level, message, s_DefaultCategory);
    }

    public static void WriteLine(string message, string category)
    {
      Trace.WriteLineIf(s_Level == 1, message, category);
    }

    public static void WriteLine(uint level, string message, string category)
    {
      Trace.WriteLineIf(level <= s_Level, message, category);
    }
  }
}
