/*
 * Holds several singular selections, copied into an array when constructed.
 */
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Misc
{
    public class MultiSelection : ISelection
    {
        public ISingularSelection[] Multi { get; private set; }
        
        public MultiSelection(IEnumerable<ISingularSelection> multi)
        {
            Multi = multi.ToArray();
        }

        /// <summary>
        /// The cast makes the call bind to the enumerable constructor rather than to itself.
        /// </summary>
        public MultiSelection(params ISingularSelection[] multi) : this((IEnumerable<ISingularSelection>)multi) { }
    }
}
