/*
 * Orders raw record arrays by their stored seconds field, decoding nothing else.
 */
using System.Collections;
using System.Collections.Generic;

namespace USBDataViewer
{
    class ComparerLineData : IComparer<byte[]>
    {
        public int Compare(byte[] x, byte[] y)
        {
            uint _x = CCurrentValues.Second(x);
            uint _y = CCurrentValues.Second(y);
            if (_x > _y) return 1;
            if (_x < _y) return -1;
            return 0;
        }
    }
}
