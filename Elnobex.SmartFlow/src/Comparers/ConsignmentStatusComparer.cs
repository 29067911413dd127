/*
 * Sorts consignment list entries by status tier: Outstanding first, then Complete, then Partial,
 * then Refused or any other status. Entries in the same tier are ordered by their OrderRef. Each
 * argument's status is read from its wrapped BaseObject.
 */
using System;
using System.Collections.Generic;
using Elnobex.Mobile.CommonPages.ViewModels;
using Elnobex.SmartFlow.Data.SmartFlow;

namespace Elnobex.SmartFlow.Comparers
{
    public class ConsignmentStatusComparer : IComparer<ObservableListViewModel<Consignment>>
    {
        public int Compare(ObservableListViewModel<Consignment> x, ObservableListViewModel<Consignment> y)
        {
            // If either argument is null the pair is treated as equal rather than ordered.
            if (x == null || y == null)
            {
                return 0;
            }

            // Each branch returns a negative value when y's tier is later than x's, and a positive
            // value when it is earlier. For example, Complete against Partial gives -1, so the
            // Complete entry sorts first.
            switch (x.BaseObject.Status)
            {
                case ConsignmentStatus.Outstanding:
                    switch (y.BaseObject.Status)
                    {
                        case ConsignmentStatus.Outstanding:
                            return x.BaseObject.OrderRef.CompareTo(y.BaseObject.OrderRef);
                        case ConsignmentStatus.Complete:
                        case ConsignmentStatus.Refused:
                        case ConsignmentStatus.Partial:
                            return -1;
                    }
                    break;
                case ConsignmentStatus.Complete:
                    switch (y.BaseObject.Status)
                    {
                        case ConsignmentStatus.Outstanding:
                            return 1;
                        case ConsignmentStatus.Complete:
                            return x.BaseObject.OrderRef.CompareTo(y.BaseObject.OrderRef);
                        case ConsignmentStatus.Refused:
                        case ConsignmentStatus.Partial:
                            return -1;
                    }
                    break;
                case ConsignmentStatus.Partial:
                    switch (y.BaseObject.Status)
                    {
                        case ConsignmentStatus.Outstanding:
                        case ConsignmentStatus.Complete:
                            return 1;
                        case ConsignmentStatus.Partial:
                            return x.BaseObject.OrderRef.CompareTo(y.BaseObject.OrderRef);
                        case ConsignmentStatus.Refused:
                            return -1;
                    }
                    break;
                // Refused and any status not listed above share the last tier, so two such entries
                // fall back to comparing OrderRef.
                default:
                    switch (y.BaseObject.Status)
                    {
                        case ConsignmentStatus.Outstanding:
                        case ConsignmentStatus.Complete:
                        case ConsignmentStatus.Partial:
                            return 1;
                        case ConsignmentStatus.Refused:
                            return x.BaseObject.OrderRef.CompareTo(y.BaseObject.OrderRef);
                    }
                    break;
            }
            // Reached only when y's status matches none of the inner cases, and then the pair is
            // reported as equal.
            return 0;
        }
    }
}
