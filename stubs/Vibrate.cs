// Stand-in for the phone's vibration motor, which these machines lack. It logs each pattern it is
// given and each cancel, and keeps the last, so that a run or a test can see it.
using UnityEngine;

namespace NativeVibration
{
    public static class Vibrate
    {
        public static long[] LastTimings { get; private set; }
        public static int[] LastAmplitudes { get; private set; }
        public static bool Vibrating { get; private set; }

        public static void doVibration(long[] timings, int[] amplitudes)
        {
            LastTimings = timings;
            LastAmplitudes = amplitudes;
            Vibrating = true;
            Debug.Log("Vibrate: " + timings.Length + " steps, " + string.Join(",", timings) + " ms at " + string.Join(",", amplitudes));
        }

        public static void doVibration(long milliseconds, int amplitude) =>
            doVibration(new[] { milliseconds }, new[] { amplitude });

        public static void Cancel()
        {
            Vibrating = false;
            Debug.Log("Vibrate: cancel");
        }
    }
}
