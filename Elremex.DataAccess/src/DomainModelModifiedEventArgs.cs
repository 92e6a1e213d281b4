using System;

namespace Elremex.DataAccess
{
    /// <summary>
    /// Raised by IDomainModel.Modified when the model's IsModified flag changes.
    /// </summary>
    public class DomainModelModifiedEventArgs : EventArgs
    {
    }
}
