/*
 * Three-way requirement flag: No is 0, Yes 1, Optional 2.
 */
namespace Elnobex.SmartFlow.Data.Tmc
{
    public enum Requirement { No = 0, Yes = 1, Optional = 2 };
}
