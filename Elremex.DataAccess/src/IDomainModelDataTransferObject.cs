/*
 * Cloneable transfer object carrying a model's data, children and load, modification and newness
 * flags.
 */
using System;
using System.Collections;

namespace Elremex.DataAccess
{
	public interface IDomainModelDataTransferObject : IDataTransferObject, ICloneable
	{
		#region Properties

        /// <summary>
        /// Payload is itself a transfer object.
        /// </summary>
        IDataTransferObject Data { get; set; }

        IDictionary Childs { get; set; }

        bool IsLoaded { get; set; }

        bool IsModified { get; set; }

        bool IsNew { get; set; }

		#endregion Properties
	}
}
