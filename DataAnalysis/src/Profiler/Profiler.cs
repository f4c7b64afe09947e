/*
 * Times named sections of work: StartCount stamps a start time per name, and EndCount adds the
 * elapsed time and one use to that name's running totals. The state is held in shared static
 * dictionaries, so EndCount needs an earlier StartCount for the same name.
 */
using System;
using System.Collections.Generic;

namespace Profiler
{
    public class Profiler
    {
        public static Dictionary<String, Int64> FunctionalAreaElapsedTimeCount = new Dictionary<String, Int64>();
        public static Dictionary<String, Int64> FunctionalAreaUsageCount = new Dictionary<String, Int64>();

        public static Dictionary<String, Int64> LastStartTime = new Dictionary<String, Int64>();

        public static void StartCount(String functionalArea)
        {
            if (LastStartTime.ContainsKey(functionalArea))
            {
                LastStartTime.Remove(functionalArea);
            }
            // A second start before EndCount replaces the first, so only the latest start is
            // measured.
            LastStartTime.Add(functionalArea, DateTime.UtcNow.ToFileTimeUtc());

        }

        public static void EndCount(String functionalArea)
        {
            // Elapsed time is in 100-nanosecond file-time ticks; a name that was never started
            // throws KeyNotFoundException here.
            Int64 deltaTics = DateTime.UtcNow.ToFileTimeUtc() - LastStartTime[functionalArea];

            if (!FunctionalAreaUsageCount.ContainsKey(functionalArea))
            {
                FunctionalAreaUsageCount.Add(functionalArea, 0);
                FunctionalAreaElapsedTimeCount.Add(functionalArea, 0);
            }
            FunctionalAreaElapsedTimeCount[functionalArea] += deltaTics;
            FunctionalAreaUsageCount[functionalArea] += 1;
        }


    }

}
