using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Elremex.Sdml
{
	/// <summary>
	/// The model seen as data: its DataSet, and its entities in the order their tables can be made.
	/// </summary>
	partial class DomainModel
	{
		#region Fields

		private DataSet _DataSet;
		private IList<IList<DomainEntity>> _GroupedEntities;

		#endregion

		#region Properties

		/// <summary>
		/// The model's data set; LoadDataSet builds it on first use.
		/// </summary>
		public DataSet DataSet
		{
			get
			{
				LoadDataSet();
				return _DataSet;
			}
		}

		/// <summary>
		/// The entities in dependency layers: an entity comes after those it references.
		/// </summary>
		public IList<IList<DomainEntity>> GroupedEntities
		{
			get
			{
				LoadGroupedEntities();
				return _GroupedEntities;
			}
		}

		private List<T> FindElements<T>() where T : DomainElement
		{
			return Elements.OfType<T>().ToList();
		}

		#endregion

		#region LoadDataSet

		/// <summary>
		/// Builds the model's data set once: a table per entity, keyed by its Id column, with a
		/// column per attribute; a table per enum with its values; and a relation per association.
		/// The model's elements hold their table, column or relation weakly; the data set keeps
		/// them alive.
		/// </summary>
		public void LoadDataSet()
		{
			if (_DataSet != null) return;

			DataSet dataSet = new DataSet(Name);
			_DataSet = dataSet;

			foreach (DomainEnum domainEnum in FindElements<DomainEnum>())
			{
				DataTable table = dataSet.Tables.Add(domainEnum.Name);
				DataColumn value = table.Columns.Add("Value", TypesProvider.GetType(domainEnum).DataType);
				table.Columns.Add("Name", typeof(string));
				table.PrimaryKey = new DataColumn[] { value };
				foreach (EnumValue enumValue in domainEnum.Values)
				{
					table.Rows.Add(Convert.ChangeType(enumValue.UnderlyingValue, value.DataType, System.Globalization.CultureInfo.InvariantCulture), enumValue.Name);
				}
				domainEnum.DataTable = table;
			}

			foreach (DomainEntity entity in FindElements<DomainEntity>())
			{
				DataTable table = dataSet.Tables.Add(entity.TableName);
				DataColumn id = table.Columns.Add("Id", entity.IdType.DataType);
				table.PrimaryKey = new DataColumn[] { id };
				foreach (EntityAttribute attribute in entity.Attributes)
				{
					SdmlType type = TypesProvider.GetType(attribute);
					DataColumn column = table.Columns.Add(attribute.Name, type.DataType);
					column.AllowDBNull = attribute.AllowNull;
					column.Unique = attribute.Unique;
					if (type.DataType == typeof(string) && attribute.MaxLength > 0) column.MaxLength = attribute.MaxLength;
					attribute.DataColumn = column;
				}
				entity.DataTable = table;
			}

			foreach (DomainEntity entity in FindElements<DomainEntity>())
			{
				foreach (Association association in Association.GetLinksToTargets(entity))
				{
					AddRelation(dataSet, association);
				}
			}
		}

		/// <summary>
		/// The entity on the single side is the parent, and the other's table gets a foreign key
		/// named by the parent's role; many to many gets a table of its own with a key to each.
		/// </summary>
		private static void AddRelation(DataSet dataSet, Association association)
		{
			DomainEntity source = association.Source;
			DomainEntity target = association.Target;
			string name = association.GetSourceRoleName() + association.GetTargetRoleName();

			if (Association.IsSingleMultiplicity(association.SourceMultiplicity))
			{
				association.DataRelation = AddForeignKey(dataSet, name, source, target.DataTable, association.GetSourceRoleName(), Association.IsMandatoryMultiplicity(association.SourceMultiplicity));
			}
			else if (Association.IsSingleMultiplicity(association.TargetMultiplicity))
			{
				association.DataRelation = AddForeignKey(dataSet, name, target, source.DataTable, association.GetTargetRoleName(), Association.IsMandatoryMultiplicity(association.TargetMultiplicity));
			}
			else
			{
				DataTable table = dataSet.Tables.Add(name);
				AddForeignKey(dataSet, name + association.GetTargetRoleName(), target, table, association.GetTargetRoleName(), true);
				association.DataRelation = AddForeignKey(dataSet, name + association.GetSourceRoleName(), source, table, association.GetSourceRoleName(), true);
				association.DataTable = table;
			}
		}

		private static DataRelation AddForeignKey(DataSet dataSet, string name, DomainEntity parent, DataTable child, string roleName, bool mandatory)
		{
			DataColumn parentKey = parent.DataTable.PrimaryKey[0];
			DataColumn column = child.Columns.Add(roleName + "Id", parentKey.DataType);
			column.AllowDBNull = !mandatory;
			return dataSet.Relations.Add(name, parentKey, column);
		}

		#endregion

		#region LoadGroupedEntities

		/// <summary>
		/// Splits the entities into layers once: from the front, the entities that reference none
		/// of those not yet placed in front; from the back, those that none of the entities not
		/// yet placed at the back references. What neither takes forms one middle layer.
		/// </summary>
		public void LoadGroupedEntities()
		{
			if (_GroupedEntities != null) return;

			List<DomainEntity> remaining = FindElements<DomainEntity>();
			List<IList<DomainEntity>> front = new List<IList<DomainEntity>>();
			List<IList<DomainEntity>> back = new List<IList<DomainEntity>>();
			List<DomainEntity> inFront = new List<DomainEntity>();
			List<DomainEntity> atBack = new List<DomainEntity>();

			while (remaining.Count > 0)
			{
				List<DomainEntity> layer = remaining.FindAll(entity => !entity.ReferencesEntities(inFront));
				if (layer.Count > 0)
				{
					front.Add(layer);
					inFront.AddRange(layer);
				}
				else
				{
					layer = remaining.FindAll(entity => !entity.IsReferenced(atBack));
					if (layer.Count == 0) break;
					back.Insert(0, layer);
					atBack.AddRange(layer);
				}
				remaining.RemoveAll(layer.Contains);
			}
			if (remaining.Count > 0) front.Add(remaining);
			front.AddRange(back);

			foreach (IList<DomainEntity> group in front)
			{
				foreach (DomainEntity entity in group) entity.EntitiesGroup = group;
			}
			_GroupedEntities = front;
		}

		#endregion
	}
}
