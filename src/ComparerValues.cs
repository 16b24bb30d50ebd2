/*
 * Orders decoded records by timestamp and treats equal timestamps as equal, with the hash taken
 * from the same field so sorting and de-duplication agree.
 */
using System.Collections;
using System.Collections.Generic;

namespace USBDataViewer
{
    class ComparerValues : IComparer<CCurrentValues>
    {
        public int Compare(CCurrentValues x, CCurrentValues y)
        {
            if (x.time > y.time) return 1;
            if (x.time < y.time) return -1;
            return 0;
        }
    }
    class EqualityComparerValues : IEqualityComparer<CCurrentValues>
    {
        public bool Equals(CCurrentValues x, CCurrentValues y)
        {
            return x.time == y.time;
        }

        public int GetHashCode(CCurrentValues obj)
        {
            return obj.time.GetHashCode();
        }
    }
}
