/*
 * Contract for a persistent, transferable domain entity that can be loaded, refreshed, saved and
 * deleted, raising events around refresh and on modification.
 */
using System;
using System.Collections;
using Elremex.DataAccess.Collections;

namespace Elremex.DataAccess
{
	public interface IDomainModel : ITransferable, IPersistent
	{
		#region Events

		event EventHandler Refreshing;
		event EventHandler Refreshed;
		event EventHandler<DomainModelModifiedEventArgs> Modified;

		#endregion Events

		#region Methods

		void Refresh(bool lazyLoad);
		void Load(bool lazyLoad);
		void Delete();
		void Save();

		#endregion Methods

		#region Properties

		IPrimaryKey Id { get;}
		bool IsLoaded { get;}		
		/// <summary>
		/// Unlike the other state flags, IsModified is writable by callers.
		/// </summary>
		bool IsModified { set;
			 get; }
		bool IsNew { get; }
		IDictionary Childs { get; }
		IDomainModel Parent { get; }
		DataMapperCollection DataMappers { get; set; }

		#endregion Properties
	}
}
