using System;

namespace Elnobex.Mobile.Core.Utils
{
    public static class DoubleExtensions
    {
        private const double Tolerance = 0.000001;

        /// <summary>
        /// Compares within a small tolerance, as values computed in floating point rarely match
        /// exactly.
        /// </summary>
        public static bool IsApproximatelyEqual(this double value, double other)
        {
            return Math.Abs(value - other) < Tolerance;
        }
    }
}
