using System.Collections.Generic;

namespace Velletra.Base.Math
{
    /// <summary>
    /// The average of the samples taken within the last <c>window</c> time units.
    /// </summary>
    public class TimedAverage
    {
        readonly long window;
        readonly Queue<KeyValuePair<long, float>> samples = new Queue<KeyValuePair<long, float>>();
        double sum;

        public TimedAverage(long window)
        {
            this.window = window;
        }

        public void AddTimedData(long time, float value)
        {
            samples.Enqueue(new KeyValuePair<long, float>(time, value));
            sum += value;
        }

        /// <summary>The mean of the samples newer than now - window (0 when there are none).</summary>
        public float GetCurrAverage(long now)
        {
            while (samples.Count > 0 && samples.Peek().Key <= now - window)
                sum -= samples.Dequeue().Value;
            return samples.Count == 0 ? 0f : (float)(sum / samples.Count);
        }

        public void ClearAllData()
        {
            samples.Clear();
            sum = 0;
        }
    }
}
