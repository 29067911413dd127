/*
 * Wraps the list of vehicle profiles so they are stored as one Couchbase entity.
 */
using System.Collections.Generic;
using Elnobex.Mobile.Core.Data.Couchbase;

namespace Elnobex.SmartFlow.Data.Tmc
{
    public class VehicleProfiles : EntityBase<VehicleProfiles>
    {
        public List<VehicleProfile> Profiles { get; set; }
    }
}
