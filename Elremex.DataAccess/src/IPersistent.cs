using System;

namespace Elremex.DataAccess
{
    /// <summary>
    /// IDomainEntity adds context-free Delete and Save alongside these context overloads.
    /// </summary>
    public interface IPersistent
    {
        #region Events (4) 

        /// <summary>
        /// Occurs when the entity is about to be deleted.
        /// </summary>
        event EventHandler<PersistenceEventArgs> Deleting;

        /// <summary>
        ///  Occurs when the entity has been deleted.
        /// </summary>
        event EventHandler<PersistenceEventArgs> Deleted;

        /// <summary>
        /// Occurs when the entity is about to be saved.
        /// </summary>
        event EventHandler<PersistenceEventArgs> Saving;

        /// <summary>
        /// Occurs when the entity has been saved.
        /// </summary>
        event EventHandler<PersistenceEventArgs> Saved;

        #endregion Events 
        #region Methods (2) 

        // Void Methods (2) 

        /// <summary>
        /// Deletes the entity.
        /// </summary>
        void Delete(IPersistenceContext context);

        /// <summary>
        /// Saves the entity.
        /// </summary>
        void Save(IPersistenceContext context);

        #endregion Methods 
    }
}
