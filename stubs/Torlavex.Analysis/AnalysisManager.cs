// Stand-in for the maker's analytics client (Torlavex.Analysis): events are only recorded in the local report log (AppReport).
using TorlaVex.AppCommon;

namespace Torlavex.Analysis
{
    public class AnalysisManager
    {
        public static AnalysisManager Instance { get; } = new AnalysisManager();

        public void SendEvent(Models.CustomEventData data) => AppReport.Report("event", data.EventName);
    }
}

namespace Torlavex.Analysis.Models
{
    public class CustomEventData
    {
        public string EventName { get; set; }
    }
}
