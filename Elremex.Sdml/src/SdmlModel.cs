/*
 * Maps a model attribute's type name to an SdmlType object that supplies the matching CLR type,
 * SQL Server column type, DbType and optional column default. TypesProvider.GetType is the entry
 * point. For an EntityAttribute, it first looks for a domain enumeration with that name in the
 * same partition and resolves that enumeration instead. Otherwise it picks a concrete SdmlType by
 * switching on the name. Two TypeConverters feed the property grid with exclusive dropdown lists
 * of allowed names; one of them adds the store's enumeration names to a fixed list.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.CSharp;
using Microsoft.VisualStudio.Modeling;

namespace Elremex.Sdml
{
		/// <summary>
		/// Provides the list of allowed SDML attribute types.
		/// </summary>
		/// <remarks>
		/// For the purpose of this solution, type names are case-sensitive.
		/// </remarks>
		public static class TypesProvider
		{
				#region Public Methods

				/// <summary>
				/// Gets the instance of <see cref="SdmlType"/> relevant to the specified instance of <see cref="IAttribute"/>.
				/// </summary>
				/// <param name="attribute">Sdml attribute.</param>
				/// <returns>A valid <see cref="SdmlType"/>.</returns>
				public static SdmlType GetType(IAttribute attribute)
				{
						// Only an EntityAttribute gives access to a Partition, so the lookup of
						// enumeration types is possible only for it.
						EntityAttribute entityAttribute = attribute as EntityAttribute;
						if (entityAttribute != null)
						{
								// Ordinal, case-sensitive name match inside the attribute's own
								// partition; if several enumerations share the name, the first one
								// found is used.
								DomainEnum enumeration = entityAttribute.Partition.ElementDirectory.FindElements<DomainEnum>().FirstOrDefault((DomainEnum e) => e.Name == attribute.Type);
								if (enumeration != null)
								{
										// Passes the enumeration itself as the IAttribute, so the
										// enumeration's own Type picks the column type; an
										// enumeration whose Type is "int" yields Int32Type.
										return GetType(enumeration);
								}
						}

						// The enumeration check runs first, so an enumeration named like a
						// built-in type shadows it. "string", null and every unlisted name reach
						// the default branch.
						switch (attribute.Type)
						{
								case "bool":
										return new BooleanType(attribute);
								case "byte":
										return new ByteType(attribute);
								case "DateTime":
										return new DateTimeType(attribute);
								case "float":
										return new SingleType(attribute);
								case "double":
										return new DoubleType(attribute);
								case "int":
										return new Int32Type(attribute);
								case "long":
										return new Int64Type(attribute);
								case "short":
										return new Int16Type(attribute);
								case "Guid":
										return new GuidType(attribute);
								default:
										// The fallback is StringType, so a misspelled type name
										// silently becomes an nvarchar column rather than an
										// error.
										return new StringType(attribute);
						}
				}

				#endregion

				#region Internal Methods

				/// <summary>
				/// Renders a CLR type the way C# source would spell it through CodeDom; for
				/// example, typeof(int) becomes "int".
				/// </summary>
				internal static string ToString(Type type)
				{
						// A new provider is created on every call; the StringWriter is disposed
						// once the text has been read.
						CSharpCodeProvider provider = new CSharpCodeProvider();
						using (StringWriter writer = new StringWriter())
						{
								// Default generator options are enough, because only one type
								// reference expression is written.
								provider.GenerateCodeFromExpression(new CodeTypeReferenceExpression(type), writer, new CodeGeneratorOptions());
								return writer.ToString();
						}
				}
				
				#endregion
		}

		/// <summary>
		/// Base for the per-type mappings: each subclass fixes DataType, SqlType and DbType, and
		/// may replace the empty SqlDefault.
		/// </summary>
		public abstract class SdmlType
		{
				#region Instance members

				/// <summary>
				/// Null only when a subclass used the parameterless constructor.
				/// </summary>
				private IAttribute _Attribute;

				#endregion

				#region Constructor

				/// <summary>
				/// Rejects a null attribute up front, so Attribute is non-null for every instance
				/// built this way.
				/// </summary>
				public SdmlType(IAttribute attribute)
				{
						if (attribute == null)
						{
								throw new ArgumentNullException("attribute");
						}

						_Attribute = attribute;
				}

				/// <summary>
				/// Leaves Attribute null. Only the subclasses that never read Attribute expose a
				/// public parameterless constructor; StringType does not, because its SqlType reads
				/// MaxLength.
				/// </summary>
				protected SdmlType()
				{
				}

				#endregion

				#region Public Abstract Properties

				public abstract Type DataType
				{
						get;
				}

				public abstract string SqlType
				{
						get;
				}

				public abstract DbType DbType
				{
						get;
				}

				#endregion

				#region Public Virtual Properties

				/// <summary>
				/// Defaults to DataType; no class here overrides it.
				/// </summary>
				public virtual Type CSharpType
				{
						get
						{
								return DataType;
						}
				}

				/// <summary>
				/// Empty means no default clause. GuidType returns NEWSEQUENTIALID(), and the four
				/// integral types return IDENTITY(1, 1).
				/// </summary>
				public virtual string SqlDefault
				{
						get
						{
								return string.Empty;
						}
				}

				#endregion

				#region Protected Properties

				protected IAttribute Attribute
				{
						get
						{
								return _Attribute;
						}
				}

				#endregion
		}

		/// <summary>
		/// Maps "DateTime" to System.DateTime, the SQL datetime column and DbType.DateTime.
		/// </summary>
		internal class DateTimeType : SdmlType
		{
				#region Constructor

				public DateTimeType(IAttribute attribute)
						: base(attribute)
				{
				}

				#endregion

				#region Public Properties

				public override Type DataType
				{
						get
						{
								return typeof(DateTime);
						}
				}

				public override string SqlType
				{
						get
						{
								return "datetime";
						}
				}

				public override DbType DbType
				{
						get
						{
								return DbType.DateTime;
						}
				}

				#endregion
		}

		/// <summary>
		/// Maps "bool" to a SQL bit column.
		/// </summary>
		internal class BooleanType : SdmlType
		{
				#region Constructor

				public BooleanType(IAttribute attribute)
						: base(attribute)
				{
				}

				#endregion

				#region Public Properties

				public override Type DataType
				{
						get
						{
								return typeof(bool);
						}
				}

				public override string SqlType
				{
						get
						{
								return "bit";
						}
				}

				public override DbType DbType
				{
						get
						{
								return DbType.Boolean;
						}
				}

				#endregion
		}

		/// <summary>
		/// The SDML name "float" maps here, to System.Single and the 4-byte SQL real type.
		/// </summary>
		internal class SingleType : SdmlType
		{
				#region Constructor

				public SingleType(IAttribute attribute)
						: base(attribute)
				{
				}

				#endregion

				#region Public Properties

				public override Type DataType
				{
						get
						{
								return typeof(float);
						}
				}

				public override string SqlType
				{
						get
						{
								return "real";
						}
				}

				public override DbType DbType
				{
						get
						{
								return DbType.Single;
						}
				}

				#endregion
		}

		/// <summary>
		/// The SDML name "double" maps here. SQL Server's float with no precision is the 8-byte
		/// type, so "double" becomes "float" while "float" becomes "real".
		/// </summary>
		internal class DoubleType : SdmlType
		{
				#region Constructor

				public DoubleType(IAttribute attribute)
						: base(attribute)
				{
				}

				#endregion

				#region Public Properties

				public override Type DataType
				{
						get
						{
								return typeof(double);
						}
				}

				public override string SqlType
				{
						get
						{
								return "float";
						}
				}

				public override DbType DbType
				{
						get
						{
								return DbType.Double;
						}
				}

				#endregion
		}

		/// <summary>
		/// The only mapping that reads its attribute, which is why it has no parameterless
		/// constructor.
		/// </summary>
		internal class StringType : SdmlType
		{
				#region Constructor

				public StringType(IAttribute attribute)
						: base(attribute)
				{
				}

				#endregion

				#region Public Properties

				public override Type DataType
				{
						get
						{
								return typeof(string);
						}
				}

				public override string SqlType
				{
						get
						{
								// MaxLength 50 gives "nvarchar(50)"; 0 or a negative value gives
								// "nvarchar(MAX)". Unicode, as DbType.String is. The cast to object
								// lets the int and the string share one conditional expression.
								return string.Format(CultureInfo.InvariantCulture, "nvarchar({0})", Attribute.MaxLength > 0 ? (object)Attribute.MaxLength : "MAX");
						}
				}

				public override DbType DbType
				{
						get
						{
								return DbType.String;
						}
				}

				#endregion
		}

		/// <summary>
		/// The GUID mapping, usable without an attribute.
		/// </summary>
		internal class GuidType : SdmlType
		{
				#region Constructor

				public GuidType(IAttribute attribute)
						: base(attribute)
				{
				}

				public GuidType()
				{
				}

				#endregion

				#region Public Properties

				public override Type DataType
				{
						get
						{
								return typeof(Guid);
						}
				}

				public override string SqlType
				{
						get
						{
								return "uniqueidentifier";
						}
				}

				public override string SqlDefault
				{
						get
						{
								// SQL Server accepts NEWSEQUENTIALID() only inside a DEFAULT
								// constraint on a uniqueidentifier column.
								return "NEWSEQUENTIALID()";
						}
				}

				public override DbType DbType
				{
						get
						{
								return DbType.Guid;
						}
				}

				#endregion
		}

		/// <summary>
		/// tinyint holds 0 to 255, so an IDENTITY(1, 1) column of this type runs out after 255
		/// rows.
		/// </summary>
		internal class ByteType : SdmlType
		{
				#region Constructor

				public ByteType(IAttribute attribute)
						: base(attribute)
				{
				}

				public ByteType()
				{
				}

				#endregion

				#region Public Properties

				public override Type DataType
				{
						get
						{
								return typeof(byte);
						}
				}

				public override string SqlType
				{
						get
						{
								return "tinyint";
						}
				}

				public override string SqlDefault
				{
						get
						{
								// Seed 1, increment 1: the first row gets 1, the next 2, and so
								// on.
								return "IDENTITY(1, 1)";
						}
				}

				public override DbType DbType
				{
						get
						{
								return DbType.Byte;
						}
				}

				#endregion
		}

		/// <summary>
		/// smallint identity values go up to 32767.
		/// </summary>
		internal class Int16Type : SdmlType
		{
				#region Constructor

				public Int16Type(IAttribute attribute)
						: base(attribute)
				{
				}

				public Int16Type()
				{
				}

				#endregion

				#region Public Properties

				public override Type DataType
				{
						get
						{
								return typeof(short);
						}
				}

				public override string SqlType
				{
						get
						{
								return "smallint";
						}
				}

				public override string SqlDefault
				{
						get
						{
								return "IDENTITY(1, 1)";
						}
				}

				public override DbType DbType
				{
						get
						{
								return DbType.Int16;
						}
				}

				#endregion
		}

		/// <summary>
		/// Maps "int" to System.Int32, the SQL int type and DbType.Int32, with an identity default.
		/// </summary>
		internal class Int32Type : SdmlType
		{
				#region Constructor

				public Int32Type(IAttribute attribute)
						: base(attribute)
				{
				}

				public Int32Type()
				{
				}

				#endregion

				#region Public Properties

				public override Type DataType
				{
						get
						{
								return typeof(int);
						}
				}

				public override string SqlType
				{
						get
						{
								return "int";
						}
				}

				public override string SqlDefault
				{
						get
						{
								return "IDENTITY(1, 1)";
						}
				}

				public override DbType DbType
				{
						get
						{
								return DbType.Int32;
						}
				}

				#endregion
		}

		/// <summary>
		/// Maps "long" to the SQL bigint type, with the same identity default.
		/// </summary>
		internal class Int64Type : SdmlType
		{
				#region Constructor

				public Int64Type(IAttribute attribute)
						: base(attribute)
				{
				}

				public Int64Type()
				{
				}

				#endregion

				#region Public Properties

				public override Type DataType
				{
						get
						{
								return typeof(long);
						}
				}

				public override string SqlType
				{
						get
						{
								return "bigint";
						}
				}

				public override string SqlDefault
				{
						get
						{
								return "IDENTITY(1, 1)";
						}
				}

				public override DbType DbType
				{
						get
						{
								return DbType.Int64;
						}
				}

				#endregion
		}

		/// <summary>
		/// Property grid converter that offers the attribute type names; the list is exclusive, so
		/// the grid shows a fixed dropdown with no free text.
		/// </summary>
		public class TypesProviderConverter : TypeConverter
		{
				/// <summary>
				/// Kept in alphabetical order, so it can be returned unsorted when no store is
				/// available.
				/// </summary>
				static String[] _AllowedTypes = new String[] { "bool", "byte", "DateTime", "double", "float", "Guid", "int", "long", "short", "string" };

				#region Public Override Methods

				public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
				{
						return true;
				}

				public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
				{
						return true;
				}

				/// <summary>
				/// Resolves the store from the selected element so the store's enumerations can be
				/// added to the list.
				/// </summary>
				public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
				{
						Store store = GetStore(context.Instance);
						// The cast works for both return shapes, string[] and List<string>, since
						// both implement ICollection.
						return new StandardValuesCollection((System.Collections.ICollection)GetAllowedTypes(store));
				}

				#endregion

				#region Private Methods

				/// <summary>
				/// With several elements selected, the first element's store is used; an empty
				/// array or a non-element selection yields null.
				/// </summary>
				private Store GetStore(object gridSelection)
				{
						ModelElement gridSelectedElement = null;
						// Multiselect ...
						object[] objArray = gridSelection as object[];
						if (objArray != null && objArray.Length > 0)
						{
								gridSelectedElement = objArray[0] as ModelElement;
						}
						else
						// ... or single select
						{
								gridSelectedElement = gridSelection as ModelElement;
						}
						if (gridSelectedElement != null) return gridSelectedElement.Store;

						return null;
				}

				#endregion

				#region Internal Methods

				/// <summary>
				/// Without a store, the shared array itself is returned. With one, the enumeration
				/// names are merged in and sorted: an enumeration "Color" lands between "byte" and
				/// "DateTime".
				/// </summary>
				internal static IList<string> GetAllowedTypes(Store store)
				{
						if (store == null)
						{
								return _AllowedTypes;
						}

						List<string> allowedTypes = new List<string>(_AllowedTypes);
						// Names are not de-duplicated, so an enumeration named "int" appears
						// twice.
						allowedTypes.AddRange(store.ElementDirectory.FindElements<DomainEnum>().Select((DomainEnum e) => e.Name));
						allowedTypes.Sort();
						return allowedTypes;
				}

				#endregion
		}

		/// <summary>
		/// Offers the underlying types an enumeration may use: the integral names plus "string", as
		/// a fixed dropdown.
		/// </summary>
		public class EnumTypesProviderConverter : TypeConverter
		{
				#region Static members

				/// <summary>
				/// Public and read-only, but its elements can still be written; it is copied into a
				/// list before sorting, so its declared order stays unchanged.
				/// </summary>
				public static readonly String[] IntegralTypes = new String[] { "byte", "int", "long", "short" };
				static String[] _OtherTypes = new String[] { "string" };

				#endregion

				#region Public Override Methods

				public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
				{
						return true;
				}

				public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
				{
						return true;
				}

				public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
				{
						List<string> allowedTypes = new List<string>(IntegralTypes);
						allowedTypes.AddRange(_OtherTypes);
						// After sorting, the list is byte, int, long, short, string.
						allowedTypes.Sort();
						return new StandardValuesCollection(allowedTypes);
				}

				#endregion
		}
}
