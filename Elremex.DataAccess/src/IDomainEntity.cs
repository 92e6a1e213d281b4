/*
 * Contract for a domain entity that joins data transfer (GetData and SetData) and context-based
 * persistence (Save, Delete and their events) with parameterless Save and Delete, Refresh and Load
 * taking a lazy-load flag, refresh and modification events, and properties for its key, load and
 * change state, parent, child entities and data mappers. IsModified can be set, while IsLoaded and
 * IsNew are read-only.
 */
using System;
using System.Collections;
using Elremex.DataAccess.Collections;

namespace Elremex.DataAccess
{
    /// <summary>
    /// Provides the standard interface for implementing the DomainEntity pattern.
    /// </summary>
    public interface IDomainEntity : ITransferable, IPersistent
    {
        #region Events (3)

        event EventHandler Refreshing;
        event EventHandler Refreshed;
        event EventHandler<DomainEntityModifiedEventArgs> Modified;

        #endregion Events
        #region Methods (4) 

        // Void Methods (4)

        void Refresh(bool lazyLoad);
        void Load(bool lazyLoad);
        void Delete();
        void Save();

        #endregion Methods

        #region Properties (7)

        IPrimaryKey Id
        { get; }

        bool IsLoaded
        { get; }
        
        bool IsModified
        { get; set; }
        
        bool IsNew
        { get; }

        IDictionary Childs
        { get; }
        
        IDomainEntity Parent
        { get; }

        DataMapperCollection DataMappers
        { get; set; }

        #endregion Properties
    }
}
