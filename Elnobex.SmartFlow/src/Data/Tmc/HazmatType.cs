/*
 * Hazardous material categories with explicit values 0 to 9, with None as 0 and so the default.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;


namespace Elnobex.SmartFlow.Data.Tmc
{
    public enum HazmatType { 
    None = 0,
    General = 1,
    Explosives = 2,
    Inhalants = 3,
    Radioactive = 4,
    Caustic = 5,
    Flammable = 6,
    CorrosiveGasesInFlammable = 7,
    CorrosiveFlammableLiquids = 8,
    Toxic = 9}
}
