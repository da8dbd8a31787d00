// Plain stand-in for the DeltaDNA analytics SDK: events are queued in memory and sent nowhere.
using System.Collections.Generic;

namespace DeltaDNA
{
    public class DDNA
    {
        private readonly List<(string name, Dictionary<string, object> parameters)> events = new List<(string, Dictionary<string, object>)>();

        public static DDNA Instance { get; } = new DDNA();
        public bool HasStarted { get; private set; }
        public IReadOnlyList<(string name, Dictionary<string, object> parameters)> QueuedEvents => this.events;
        public int Uploads { get; private set; }

        public void StartSDK() => this.HasStarted = true;

        internal void ResetForHost()
        {
            this.HasStarted = false;
            this.events.Clear();
            this.Uploads = 0;
        }

        public void RecordEvent(string eventName, Dictionary<string, object> parameters = null)
        {
            if (this.HasStarted) this.events.Add((eventName, parameters));
        }

        /// <summary>
        /// Upload only clears the queue here; the real SDK sends events.
        /// </summary>
        public void Upload()
        {
            this.events.Clear();
            this.Uploads++;
        }
    }
}
