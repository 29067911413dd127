/*
 * Gives the type that Step creates for StepData and whether existing data is kept when the step
 * restarts; the one-argument constructor sets PersistData to false.
 */
using System;

namespace Elnobex.Mobile.Workflow
{
    public class StepDataSettings
    {
        public StepDataSettings(Type dataType)
            : this(dataType, false)
        {

        }

        public StepDataSettings(Type dataType, bool persistData)
        {
            DataType = dataType;
            PersistData = persistData;
        }

        public Type DataType { get; set; }

        public bool PersistData { get; set; }
    }
}
