/*
 * Declares a cloneable data transfer object that wraps another IDataTransferObject as Data and
 * carries child entries and three settable state flags.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;

namespace Elremex.DataAccess
{
    /// <summary>
    /// CA1010 asks for a generic collection interface; Childs is the non-generic IDictionary.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface", MessageId="System.Collections.ICollection")]
    public interface IDomainEntityDataTransferObject : IDataTransferObject, ICloneable
    {
        #region Properties (5)

        IDataTransferObject Data
        { get; set; }

        /// <summary>
        /// Childs is a non-generic IDictionary, so keys and values are untyped objects that callers
        /// must cast when they read them.
        /// </summary>
        IDictionary Childs
        { get; set; }

        bool IsLoaded
        { get; set; }
        
        bool IsModified
        { get; set; }
        
        bool IsNew
        { get; set; }

        #endregion Properties
    }
}
