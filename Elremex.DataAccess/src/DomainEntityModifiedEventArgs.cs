using System;

namespace Elremex.DataAccess
{
    /// <summary>
    /// Raised by IDomainEntity.Modified when the entity's IsModified flag changes.
    /// </summary>
    public class DomainEntityModifiedEventArgs : EventArgs
    {
    }
}
