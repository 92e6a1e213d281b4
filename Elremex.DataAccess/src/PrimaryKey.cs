/*
 * Produces a placeholder key of any IPrimaryKey type: the default value for value types, otherwise
 * a new instance.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Elremex.DataAccess
{
    internal static class PrimaryKey
    {
        #region Methods (all public)

        public static TPrimaryKey CreateTemporary<TPrimaryKey>()
            where TPrimaryKey : IPrimaryKey, new()
        {
            // Only a value-type key has a non-null default; a class key falls through to
            // Activator.
            if (default(TPrimaryKey) != null)
            {
                return default(TPrimaryKey);
            }

            return Activator.CreateInstance<TPrimaryKey>();
        }

        #endregion
    }
}
