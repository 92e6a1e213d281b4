using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel; // for TypeDescriptor
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design; // for CustomPropertyDescriptor and IPropertyNotificationService
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Diagrams.GraphObject;
using Microsoft.VisualStudio.Modeling.Validation; // for ValidationController

namespace Elremex.Sdml
{
  #region DomainEnum

  /// <summary>
  /// ModelElement DomainEnum.
  /// </summary>
  [DisplayNameResource("Elremex.Sdml.DomainEnum.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
  [DescriptionResource("Elremex.Sdml.DomainEnum.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
  [DomainObjectId("c1fc391d-890b-4cd5-bd99-843a27d271b5")]
  [CLSCompliant(true)]
  [ValidationState(ValidationState.Enabled)]
  public partial class DomainEnum : DomainElement, IAttribute, IDataTableHolder, IComparable<DomainEnum>
  {
    #region Constructor, domain class Id

    /// <summary>
    /// DomainEnum
    /// </summary>
    /// <param name="store">Store where new element is to be created.</param>
    /// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
    public DomainEnum(Store store, params PropertyAssignment[] propertyAssignments)
      : this(store != null ? store.DefaultPartition : null, propertyAssignments)
    {
    }

    /// <summary>
    /// DomainEnum
    /// </summary>
    /// <param name="partition">Partition where new element is to be created.</param>
    /// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
    public DomainEnum(Partition partition, params PropertyAssignment[] propertyAssignments)
      : base(partition, propertyAssignments)
    {
    }

    /// <summary>
    /// Domain class DomainEnum.
    /// </summary>
    public static new readonly Guid DomainClassId = new Guid("c1fc391d-890b-4cd5-bd99-843a27d271b5");
    #endregion

    #region UnderlyingType domain property code

    /// <summary>
    /// This initial value matches the DefaultValue attribute on UnderlyingType, so the two should
    /// change together.
    /// </summary>
    private string underlyingTypePropertyStorage = "string";

    /// <summary>
    /// Description for Elremex.Sdml.DomainEnum.UnderlyingType
    /// </summary>
    [DescriptionResource("Elremex.Sdml.DomainEnum/UnderlyingType.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
    [DisplayNameResource("Elremex.Sdml.DomainEnum/UnderlyingType.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]    
    [DomainObjectId("1fab8d31-4bf1-4514-8adf-440db89fffe0")]
    [DefaultValue("string")]
    [TypeConverter(typeof(EnumTypesProviderConverter))]
    public string UnderlyingType
    {
      [DebuggerStepThrough]
      get
      {
        return this.underlyingTypePropertyStorage;
      }
      [DebuggerStepThrough]
      set
      {
        // The setter routes through the handler so that the change notifications apply. Writing
        // the field directly would skip them.
        DomainEnum.UnderlyingTypePropertyHandler.Instance.SetValue(this, value);
      }
    }

    /// <summary>
    /// DomainPropertyIdInfo property Id of DomainEnum.UnderlyingType.
    /// </summary>
    public static readonly Guid UnderlyingTypeDomainPropertyId = new Guid(0x1fab8d31, 0x4bf1, 0x4514, 0x8a, 0xdf, 0x44, 0x0d, 0xb8, 0x9f, 0xff, 0xe0);

    internal sealed class UnderlyingTypePropertyHandler : DomainPropertyValueHandler<DomainEnum, string>
    {
      private UnderlyingTypePropertyHandler()
      {
      }

      /// <summary>
      /// Singleton handler instance.
      /// </summary>
      public static readonly UnderlyingTypePropertyHandler Instance = new UnderlyingTypePropertyHandler();

      /// <summary>
      /// Property id
      /// </summary>
      public sealed override Guid DomainPropertyId
      {
        [DebuggerStepThrough]
        get
        {
          return DomainEnum.UnderlyingTypeDomainPropertyId;
        }
      }

      /// <summary>
      /// Gets the DomainEnum.UnderlyingType property value for the specified element.
      /// </summary>
      /// <param name="element">DomainEnum instance</param>
      public sealed override string GetValue(DomainEnum element)
      {
        if (element == null)
        {
          throw new ArgumentNullException("element");
        }
        // The handler reads the field directly, so GetValue raises no change notification.
        return element.underlyingTypePropertyStorage;
      }

      /// <summary>
      /// Sets the DomainEnum.UnderlyingType property value for the specified element.
      /// </summary>
      /// <param name="element">DomainEnum instance</param>
      /// <param name="newValue">New property value</param>
      public sealed override void SetValue(DomainEnum element, string newValue)
      {
        if (element == null)
        {
          throw new ArgumentNullException("element");
        }
        string oldValue = GetValue(element);
        // Change notifications fire only when the value actually differs. ValueChanging is raised
        // before the storage write and ValueChanged after it, so handlers see the old value first
        // and then the new one.
        if (newValue != oldValue)
        {
          this.ValueChanging(element, oldValue, newValue);
          element.underlyingTypePropertyStorage = (string)newValue;
          this.ValueChanged(element, oldValue, newValue);
        }
      }
    }

    #endregion

    #region Relationship domain properties (source and target end Id tracking)

    #region Collection accessors

    /// <summary>
    /// Values collection accessor
    /// </summary>
    public virtual LinkedElementCollection<EnumValue> Values
    {
      [DebuggerStepThrough]
      get
      {
        // Each get returns a new collection over the DomainEnumHasValues links, with this element
        // in the DomainEnum role. Adding to it creates a link.
        return new LinkedElementCollection<EnumValue>(this, DomainEnumHasValues.DomainEnumDomainRoleId);
      }
    }

    #endregion

    #endregion

    #region Merge and MergeDisconnect

    /// <summary>
    /// Returns true if the merger can merge a given DomainClass into this. Merger defers to base if it 
    /// cannot handle given element type.
    /// </summary>
    /// <param name="rootElement">Base class root of the surrounding merge</param>
    /// <param name="elementGroupPrototype">ElementGroupPrototype for the model element being merged in.</param>
    /// <returns>True if it will handle the merge of the element.</returns>
    protected override bool CanMerge(ProtoElementBase rootElement, ElementGroupPrototype elementGroupPrototype)
    {
      if (elementGroupPrototype == null)
        throw new ArgumentNullException("elementGroupPrototype");
      if (rootElement != null)
      {
        DomainClassInfo rootElementClassInfo = this.Partition.DomainDataDirectory.GetDomainClass(rootElement.DomainClassId);
        // Roots whose class is EnumValue or derives from it are accepted here. Every other root
        // defers to the base class.
        if (rootElementClassInfo.IsDerivedFrom(EnumValue.DomainClassId))
          return true;
      }
      return base.CanMerge(rootElement, elementGroupPrototype);
    }

    /// <summary>
    /// Execute Relationship rules for merging
    /// </summary>
    protected override void MergeRelate(ModelElement sourceElement, ElementGroup elementGroup)
    {
      if (sourceElement == null)
        throw new ArgumentNullException("sourceElement");
      EnumValue enumValue = sourceElement as EnumValue;
      if (enumValue != null)
      {
        // A merged EnumValue is attached through the Values collection, which links it to this
        // enumeration. Other elements fall through to the base class.
        this.Values.Add(enumValue);
        return;
      }
      base.MergeRelate(sourceElement, elementGroup);
    }

    /// <summary>
    /// Delete all relationship instances when disconnecting prior to a merge.
    /// </summary>
    protected override void MergeDisconnect(ModelElement sourceElement)
    {
      if (sourceElement == null)
        throw new ArgumentNullException("sourceElement");
      EnumValue enumValue = sourceElement as EnumValue;
      if (enumValue != null)
      {
        // Only links between this enumeration and the given value are visited. Other EnumValue
        // elements stay linked.
        foreach (ElementLink link in DomainEnumHasValues.GetLinks(this, enumValue))
        {
          link.Delete(new Guid[] { DomainEnumHasValues.DomainEnumDomainRoleId, DomainEnumHasValues.EnumValueDomainRoleId });
        }
        return ;
      }
      base.MergeDisconnect(sourceElement);
    }

    #endregion
  }
  #endregion

  #region DomainEnum

  public partial class DomainEnum
  {
    #region domain role Validation methods

    /// <summary>
    /// Verifies minimum multiplicity of Values.
    /// </summary>
    /// <param name="context">Validation context</param>
    [ValidationMethod(ValidationCategories.Open | ValidationCategories.Save | ValidationCategories.Menu)]
    private void ValidateDomainEnumMultiplicity(ValidationContext context)
    {
      // The same empty case raises a multiplicity error with code DSL0001, which runs on open,
      // save and menu validation.
      if (Values.Count == 0)
      {
        string message = string.Format(CultureInfo.CurrentCulture, global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel.SingletonResourceManager.GetString("MinimumMultiplicityMissingLink"), "DomainEnum", Name, "Values");
        context.LogViolation(ViolationType.MinimumMultiplicityMissingLink, message, "DSL0001", this);
      }
    }

    #endregion

  }
  #endregion

  #region DomainEnum

  partial class DomainEnum : IAttribute, IComparable<DomainEnum>
  {
    private System.WeakReference _TableReference;

    #region IComparable<DomainEnum> Members

    internal int CompareTo(DomainEnum other)
    {
      // A null other sorts before every enumeration. Otherwise the order follows String.Compare
      // on Name, which is culture-sensitive and sorts a name not set yet first.
      if (other == null)
        return 1;

      return string.Compare(this.Name, other.Name);
    }

    #endregion

    #region IComparable<DomainEnum> Explicit Members

    /// <summary>
    /// The explicit implementation forwards to the internal CompareTo, so generic sorting works
    /// while the named method stays internal.
    /// </summary>
    int IComparable<DomainEnum>.CompareTo(DomainEnum other)
    {
      return this.CompareTo(other);
    }

    #endregion

    #region Validation

    [ValidationMethod(ValidationCategories.Open | ValidationCategories.Save | ValidationCategories.Menu)]
    private void ValidateEnumValues(ValidationContext context)
    {
      // An enumeration with no values gets this warning and also the minimum-multiplicity error
      // from ValidateDomainEnumMultiplicity.
      if (this.Values.Count == 0)
        context.LogWarning(string.Format(CultureInfo.CurrentCulture, Resources.SR.EnumerationShouldHaveValues, this.Name ?? string.Empty), "SDML09", this);

      // Underlying values are grouped with an invariant-culture, case-sensitive comparer, so "a"
      // and "A" count as different values. Names at the next dictionary use a case-insensitive
      // comparer, so "Red" and "red" clash as names.
      Dictionary<String, IList<ModelElement>> values = new Dictionary<string, IList<ModelElement>>(StringComparer.InvariantCulture);

      _ValidateEnumValues(values, this);

      // Only groups with more than one element are duplicates. Each group logs one error that
      // lists all its elements, so every clashing value is marked, and the message shows the first
      // element's underlying value.
      foreach (IList<ModelElement> list in values.Values.Where(list => list.Count > 1))
      {
        context.LogError(string.Format(CultureInfo.CurrentCulture, Resources.SR.UnderlyingValueCannotBeDuplicatedInEnumeration, (list[0] as EnumValue).UnderlyingValue), "SDML10", list.ToArray());
      }

      Dictionary<String, IList<ModelElement>> names = new Dictionary<string, IList<ModelElement>>(StringComparer.InvariantCultureIgnoreCase);

      _ValidateEnumValueNames(names, this);

      // One error per clashing name group, listing every element in it. The message shows the
      // first element's name as written.
      foreach (IList<ModelElement> list in names.Values.Where(list => list.Count > 1))
      {
        context.LogError(string.Format(CultureInfo.CurrentCulture, Resources.SR.ValueNameCannotBeDuplicatedInEnumeration, (list[0] as EnumValue).Name), "SDML11", list.ToArray());
      }
    }

    private void _ValidateEnumValues(IDictionary<String, IList<ModelElement>> values, DomainEnum enumeration)
    {
      foreach (EnumValue value in enumeration.Values)
      {
        // Null or empty underlying values are skipped, so several blank values never count as
        // duplicates of each other.
        if (!string.IsNullOrEmpty(value.UnderlyingValue))
        {
          if (!values.ContainsKey(value.UnderlyingValue))
          {
            values.Add(value.UnderlyingValue, new List<ModelElement> { value });
          }
          else
          {
            values[value.UnderlyingValue].Add(value);
          }
        }
      }
    }

    private void _ValidateEnumValueNames(IDictionary<String, IList<ModelElement>> names, DomainEnum enumeration)
    {
      foreach (EnumValue value in enumeration.Values)
      {
        // Null or empty names are skipped, so blank names never count as duplicates here.
        if (!string.IsNullOrEmpty(value.Name))
        {
          if (!names.ContainsKey(value.Name))
          {
            names.Add(value.Name, new List<ModelElement> { value });
          }
          else
          {
            names[value.Name].Add(value);
          }
        }
      }
    }

    #endregion

    #region IAttribute Members

    int IAttribute.MaxLength
    {
      get
      {
        // Integral underlying types report -1 because their values have no text length. Any other
        // type reports the length of its longest underlying value, so values "A" and "BBB" give 3;
        // a value not set counts as empty, and an enumeration with no values gives 0.
        if (global::System.Array.IndexOf(EnumTypesProviderConverter.IntegralTypes, this.UnderlyingType) >= 0)
          return -1;

        return Values.Select(v => (v.UnderlyingValue ?? string.Empty).Length).DefaultIfEmpty(0).Max();
      }
    }

    string IAttribute.Type
    {
      get { return this.UnderlyingType; }
    }

    #endregion

    #region IDataTableHolder Members

    public System.Data.DataTable DataTable
    {
      get
      {
        // The model's data set is loaded before the weak reference is read. If the table has been
        // collected, Target is null and the "as" cast returns null.
        this.DomainModel.LoadDataSet();
        return _TableReference.Target as System.Data.DataTable;
      }
      internal set
      {
        // The table is held through a WeakReference, so this element does not keep the table alive
        // on its own.
        _TableReference = new System.WeakReference(value);
      }
    }

    #endregion
  }

  #endregion
}
