using System;

namespace TaldaTor.Shared.Data
{
    /// <summary>
    /// Roles of people in a clan, such as "H" for husband.
    /// </summary>
    public static class KinshipRole
    {
        /// <summary>
        /// True when both name the same role, whatever their case.
        /// </summary>
        public static bool Match(string role, string other)
        {
            return string.Equals(role, other, StringComparison.OrdinalIgnoreCase);
        }
    }
}
