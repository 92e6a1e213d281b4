using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;

namespace Elremex.DataAccess.Data
{
	/// <summary>
	/// Readers that are read in step: one Read advances all of them, and DataRecords gives the
	/// current record of each, in the order they were added.
	/// </summary>
	public class DataReaderCollection<T> : Collection<T>, IDisposable
		where T : IDataReader
	{
		#region Properties
		public IList<IDataRecord> DataRecords
		{
			get
			{
				List<IDataRecord> records = new List<IDataRecord>();

				foreach (T reader in this)
				{
					records.Add(reader);
				}
				return records;
			}
		}
		#endregion Properties

		#region Methods
		/// <summary>
		/// Every reader is advanced, even after one has run out; true only when all of them have a
		/// record.
		/// </summary>
		public bool Read()
		{
			bool read = Count > 0;

			foreach (T reader in this)
			{
				read &= reader.Read();
			}
			return read;
		}

		public void Dispose()
		{
			foreach (T reader in this)
			{
				reader.Dispose();
			}
		}
		#endregion Methods
	}
}
