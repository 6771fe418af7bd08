/*
 * Builds vibration patterns and hands them to Vibrate, either as two parallel arrays filled
 * through lists or as a single pair of numbers. Cancel forwards to Vibrate.Cancel.
 */
using System.Collections.Generic;

using UnityEngine;



namespace NativeVibration
{
    public class VibrationControl : MonoBehaviour
    {

        /// <summary>
        /// informationHandler.hideOrganInfo calls this. It passes one-entry arrays holding 400 and
        /// 100.
        /// </summary>
        static public void TutorialNextStep()
        {
            List<long> t = new List<long>();
            List<int> i = new List<int>();
            t.Add(400);
            i.Add(100);

            Vibrate.doVibration(t.ToArray(), i.ToArray());

        }

        static public void HeartBeat()
        {

            List<long> t = new List<long>();
            List<int> i = new List<int>();

            // Each of the 100 repeats adds four pairs, so each array gets 400 entries. The first
            // array repeats 100, 360, 100, 600 and the second repeats 100, 0, 100, 0.
            for (int repeat = 0; repeat < 100; repeat++)
            {
                t.Add(100); i.Add(100);
                t.Add(360); i.Add(0);
                t.Add(100); i.Add(100);
                t.Add(600); i.Add(0);
            }

            Vibrate.doVibration(t.ToArray(), i.ToArray());
        }

        static public void Cancel()
        {
            Vibrate.Cancel();
        }

        public void SingleShortWeak()
        {

            Vibrate.doVibration(50, 50);
        }
        public void SingleLongStrong()
        {
            Vibrate.doVibration(1000, 250);
        }
        public void Single()
        {
            Vibrate.doVibration(100, -1); //-1  is different on Android vs iOS
        }

    }
}
