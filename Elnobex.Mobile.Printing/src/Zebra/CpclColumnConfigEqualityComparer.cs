/*
 * Treats two column configs as equal when their width and alignment match. The hash is built from
 * a string of the same two values, so equal configs hash alike.
 */
using System.Collections.Generic;

namespace Elnobex.Mobile.Printing.Zebra
{
    public class CpclColumnConfigEqualityComparer : EqualityComparer<CpclColumnConfig>
    {
        public override bool Equals(CpclColumnConfig x, CpclColumnConfig y)
        {
            return x.Width == y.Width && x.Alignment == y.Alignment;
        }

        public override int GetHashCode(CpclColumnConfig obj)
        {
            return $"{obj.Width}_{obj.Alignment}".GetHashCode();
        }
    }
}
