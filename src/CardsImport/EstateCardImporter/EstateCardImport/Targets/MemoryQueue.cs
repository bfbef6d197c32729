/*
 * An NLog target named MemoryQueue that keeps each written log event in memory, in arrival order,
 * in a synchronized queue exposed through Logs for other code to read or drain.
 */
using System.Collections;
using NLog;
using NLog.Common;
using NLog.Targets;

namespace NLog.Targets
{
    [Target("MemoryQueue")]
    public class MemoryQueue : Target
    {
        private readonly Queue _logsQueue = new Queue();
        private readonly Queue _logsSync;

        public MemoryQueue() {
            _logsSync = Queue.Synchronized(_logsQueue);
        }

        public Queue Logs
        {
            get { return _logsSync; }
        }

        protected override void Write(LogEventInfo logEvent) {
            lock (_logsSync.SyncRoot) {
                _logsSync.Enqueue(logEvent);
            }
        }
    }
}
