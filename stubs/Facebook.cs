// Stand-in for the Facebook SDK (Facebook.Unity): an app event prints one line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
    public static class FB
    {
        public static void LogAppEvent(string log_event, float? value_to_sum = null, Dictionary<string, object> parameters = null)
        {
            string args = parameters == null ? "" : " " + string.Join(" ", parameters.Select(p => p.Key + "=" + p.Value));
            Console.WriteLine("analytics: " + log_event + args);
        }
    }
}
