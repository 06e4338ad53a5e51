using System;

namespace Velletra.Comm.Prop.ContainerContext
{
    /// <summary>Counts requests: runs <c>fetch</c> on the first and <c>flush</c> when the last is released.</summary>
    public class RequestCounter
    {
        private readonly Action fetch;
        private readonly Action flush;
        private int count;

        public RequestCounter(Action fetch, Action flush)
        {
            this.fetch = fetch;
            this.flush = flush;
        }

        public IDisposable Request()
        {
            if (count++ == 0)
                fetch();
            return new ActionDisposable(() =>
            {
                if (--count == 0)
                    flush();
            });
        }
    }
}
