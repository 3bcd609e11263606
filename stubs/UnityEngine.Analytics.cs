// Stand-in for Unity Analytics: each custom event is recorded in events and printed.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static List<(string name, IDictionary<string, object> data)> events = new List<(string, IDictionary<string, object>)>();

        public static void CustomEvent(string name, IDictionary<string, object> data = null)
        {
            events.Add((name, data));
            Debug.Log("event: " + name + (data == null ? "" : " " + string.Join(", ", data.Select(p => p.Key + "=" + p.Value))));
        }
    }
}
