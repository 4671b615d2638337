// Stand-in for Fabric's Answers and Crashlytics: each call writes its event and values as one line
// to the output, and nothing is sent. Only the members that GameManager calls. Not Fabric's code.
namespace Fabric.Answers
{
    public static class Answers
    {
        public static void LogLevelEnd(string levelName, double? score = null)
        {
            Engine.Write("analytics: level end " + levelName + " score " + score);
        }
    }
}

namespace Fabric.Crashlytics
{
    public static class Crashlytics
    {
        public static void RecordCustomException(string name, string reason, string stackTraceString)
        {
            Engine.Write("crashlytics: " + name + ": " + reason + " at " + stackTraceString);
        }
    }
}
