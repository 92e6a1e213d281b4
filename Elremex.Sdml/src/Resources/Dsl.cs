/*
 * Supplies the localized message strings for model validation, plus the enumerations and small
 * interfaces the domain model is built on. SR builds one ResourceManager on first use and keeps
 * it. Every message property then looks up a key through that manager, using the culture stored in
 * Culture. The enumerations carry DescriptionResource attributes that name description keys under
 * a separate resource base name. IAttribute is the contract TypesProvider reads to map a model
 * attribute onto C# and SQL Server types.
 */
using System;
using Microsoft.VisualStudio.Modeling.Design;

namespace Elremex.Sdml.Resources
{
		/// <summary>
		/// Static-only accessor over the embedded resource named "Elremex.Sdml.Resources.SR"; each
		/// property reads one string from it on every call, with no caching of the strings
		/// themselves.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		internal class SR
		{
			/// <summary>
			/// Cached manager; null until the ResourceManager getter first runs, and then reused
			/// for the life of the process.
			/// </summary>
			private static global::System.Resources.ResourceManager resourceMan;
			/// <summary>
			/// Culture passed to every lookup; while it stays null, ResourceManager falls back to
			/// the current UI culture of the calling thread.
			/// </summary>
			private static global::System.Globalization.CultureInfo resourceCulture;
			
			/// <summary>
			/// Nothing needs an instance, since every member is static; the constructor exists but
			/// holds no state.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			internal SR() {
			}
			
			/// <summary>
			/// Every message property goes through this getter, so the manager is created by
			/// whichever property is read first.
			/// </summary>
			[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
			internal static global::System.Resources.ResourceManager ResourceManager {
					get {
							// Lazy creation: the manager is built only when a message is first
							// requested, not when the type loads.
							if (object.ReferenceEquals(resourceMan, null)) {
									// The base name must equal the manifest name of the compiled
									// resource in this assembly; if it does not, each lookup
									// throws MissingManifestResourceException instead of returning
									// text.
									global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Elremex.Sdml.Resources.SR", typeof(SR).Assembly);
									// The manager is assigned to the field only once it is fully
									// constructed, so a reader never sees a half-built object.
									resourceMan = temp;
							}
							// Later calls skip the null check's body and return the same manager.
							return resourceMan;
					}
			}
			
			/// <summary>
			/// Shared static setting: a value set here changes the language of every later message
			/// read from any SR property.
			/// </summary>
			[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
			internal static global::System.Globalization.CultureInfo Culture {
					get {
							return resourceCulture;
					}
					set {
							// Assigning null restores the default of using the current UI culture.
							resourceCulture = value;
					}
			}
			
			/// <summary>
			/// Each key is a literal kept equal to the property name; renaming the property does
			/// not rename the key, so the resource entry must keep this exact spelling.
			/// </summary>
			internal static string AggregationSourceMultiplicityMustBeSingle {
					get {
							// ResourceManager.GetString returns null when the key is absent from
							// the requested culture and all its fallbacks, so callers may receive
							// null rather than text.
							return ResourceManager.GetString("AggregationSourceMultiplicityMustBeSingle", resourceCulture);
					}
			}
			
			/// <summary>
			/// The message wording, including any placeholders it contains, lives only in the
			/// resource file; this property returns the raw string unformatted.
			/// </summary>
			internal static string AssociationLoopDetected {
					get {
							return ResourceManager.GetString("AssociationLoopDetected", resourceCulture);
					}
			}
			
			internal static string AssociationMultipleSingleMultiplicityMustBeReversed {
					get {
							return ResourceManager.GetString("AssociationMultipleSingleMultiplicityMustBeReversed", resourceCulture);
					}
			}
			
			internal static string AssociationOptionalToOneMultiplicityMustBeReversed {
					get {
							return ResourceManager.GetString("AssociationOptionalToOneMultiplicityMustBeReversed", resourceCulture);
					}
			}
			
			/// <summary>
			/// Same pattern as the other properties: a fresh lookup on each read under the current
			/// Culture setting.
			/// </summary>
			internal static string AttributeNameCannotBeDuplicatedInHierarchy {
					get {
							return ResourceManager.GetString("AttributeNameCannotBeDuplicatedInHierarchy", resourceCulture);
					}
			}
			
			internal static string AttributeNameCannotBeType {
					get {
							return ResourceManager.GetString("AttributeNameCannotBeType", resourceCulture);
					}
			}
			
			internal static string CompositionSourceMultiplicityMustBeOne {
					get {
							return ResourceManager.GetString("CompositionSourceMultiplicityMustBeOne", resourceCulture);
					}
			}
			
			internal static string EntityNameCannotBeDuplicated {
					get {
							return ResourceManager.GetString("EntityNameCannotBeDuplicated", resourceCulture);
					}
			}
			
			internal static string EntityShouldHaveAttribute {
					get {
							return ResourceManager.GetString("EntityShouldHaveAttribute", resourceCulture);
					}
			}
			
			internal static string EnumerationShouldHaveValues {
					get {
							return ResourceManager.GetString("EnumerationShouldHaveValues", resourceCulture);
					}
			}
			
			/// <summary>
			/// A change in resource text takes effect without touching this class; adding a message
			/// needs both a resource entry and a property here.
			/// </summary>
			internal static string InheritanceAbstractMustHaveChildren {
					get {
							return ResourceManager.GetString("InheritanceAbstractMustHaveChildren", resourceCulture);
					}
			}
			
			internal static string InheritanceCannotBeMultiple {
					get {
							return ResourceManager.GetString("InheritanceCannotBeMultiple", resourceCulture);
					}
			}
			
			internal static string InheritanceCannotBeReflexive {
					get {
							return ResourceManager.GetString("InheritanceCannotBeReflexive", resourceCulture);
					}
			}
			
			internal static string InheritanceLoopDetected {
					get {
							return ResourceManager.GetString("InheritanceLoopDetected", resourceCulture);
					}
			}
			
			internal static string InheritanceSealedCannotHaveChildren {
					get {
							return ResourceManager.GetString("InheritanceSealedCannotHaveChildren", resourceCulture);
					}
			}
			
			/// <summary>
			/// The key name matches the property name exactly; any mismatch returns null rather
			/// than raising an error.
			/// </summary>
			internal static string InvalidName {
					get {
							return ResourceManager.GetString("InvalidName", resourceCulture);
					}
			}
			
			internal static string InvalidType {
					get {
							return ResourceManager.GetString("InvalidType", resourceCulture);
					}
			}
			
			internal static string NameCannotBeNull {
					get {
							return ResourceManager.GetString("NameCannotBeNull", resourceCulture);
					}
			}
			
			/// <summary>
			/// As with every message here, the culture comes from Culture at the moment of the
			/// read, not at the moment the manager was built.
			/// </summary>
			internal static string UnderlyingValueCannotBeConvertedToUnderlyingType {
					get {
							return ResourceManager.GetString("UnderlyingValueCannotBeConvertedToUnderlyingType", resourceCulture);
					}
			}
			
			internal static string UnderlyingValueCannotBeDuplicatedInEnumeration {
					get {
							return ResourceManager.GetString("UnderlyingValueCannotBeDuplicatedInEnumeration", resourceCulture);
					}
			}
			
			internal static string UnderlyingValueCannotBeEmpty {
					get {
							return ResourceManager.GetString("UnderlyingValueCannotBeEmpty", resourceCulture);
					}
			}
			
			/// <summary>
			/// Reaching the end of the list changes nothing about lookup: every property resolves
			/// its key in the same way.
			/// </summary>
			internal static string ValueNameCannotBeDuplicatedInEnumeration {
					get {
							return ResourceManager.GetString("ValueNameCannotBeDuplicatedInEnumeration", resourceCulture);
					}
			}
	 }
}

namespace Elremex.Sdml
{
	///<summary>The type for the AccessModifier domain enumeration.</summary>
	[System.CLSCompliant(true)]
	public enum AccessModifier
	{
		/// <summary>
		/// Public
		/// </summary>
		[DescriptionResource(@"Elremex.Sdml.AccessModifier/Public.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		Public = 0,
		/// <summary>
		/// Assembly
		/// </summary>
		[DescriptionResource(@"Elremex.Sdml.AccessModifier/Assembly.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		Assembly = 1,
		/// <summary>
		/// Private
		/// </summary>
		[DescriptionResource(@"Elremex.Sdml.AccessModifier/Private.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		Private = 2,
		/// <summary>
		/// Family
		/// </summary>
		[DescriptionResource(@"Elremex.Sdml.AccessModifier/Family.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		Family = 3,
		/// <summary>
		/// FamilyOrAssembly
		/// </summary>
		[DescriptionResource(@"Elremex.Sdml.AccessModifier/FamilyOrAssembly.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		FamilyOrAssembly = 4,
		/// <summary>
		/// FamilyAndAssembly
		/// </summary>
		[DescriptionResource(@"Elremex.Sdml.AccessModifier/FamilyAndAssembly.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		FamilyAndAssembly = 5,
	}

	///<summary>The type for the AssociationForm domain enumeration.</summary>
	[System.CLSCompliant(true)]
	public enum AssociationForm
	{
		/// <summary>
		/// UniDirectional
		/// </summary>
		[DescriptionResource(@"Elremex.Sdml.AssociationForm/UniDirectional.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		UniDirectional = 0,
		/// <summary>
		/// BiDirectional
		/// </summary>
		[DescriptionResource(@"Elremex.Sdml.AssociationForm/BiDirectional.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		BiDirectional = 1,
		/// <summary>
		/// Aggregation
		/// </summary>
		[DescriptionResource(@"Elremex.Sdml.AssociationForm/Aggregation.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		Aggregation = 2,
		/// <summary>
		/// Composition
		/// </summary>
		[DescriptionResource(@"Elremex.Sdml.AssociationForm/Composition.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		Composition = 3,
	}

	/// <summary>
	/// TypesProvider.GetType reads Type to choose an SdmlType, and StringType reads MaxLength to
	/// size its SQL column.
	/// </summary>
	public interface IAttribute
	{
		/// <summary>
		/// Only StringType reads this: a value of 0 or less maps to nvarchar(MAX).
		/// </summary>
		int MaxLength
		{
			get;
		}

		/// <summary>
		/// Matched case-sensitively against the fixed names in TypesProvider.GetType; "Int" or any
		/// unknown name, including null, falls to the default branch and becomes StringType.
		/// </summary>
		string Type
		{
			get;
		}
	}

	/// <summary>
	/// Exposes a System.Data.DataTable through a read-only property; implementers decide how the
	/// table is built.
	/// </summary>
	public interface IDataTableHolder
	{
		System.Data.DataTable DataTable
		{
			get;
		}
	}

	///<summary>The type for the InheritanceModifier domain enumeration.</summary>
	[System.CLSCompliant(true)]
	public enum InheritanceModifier
	{
		/// <summary>
		/// None
		/// </summary>
		[DescriptionResource(@"Elremex.Sdml.InheritanceModifier/None.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		None = 0,
		/// <summary>
		/// Abstract
		/// </summary>
		[DescriptionResource(@"Elremex.Sdml.InheritanceModifier/Abstract.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		Abstract = 1,
		/// <summary>
		/// Sealed
		/// </summary>
		[DescriptionResource(@"Elremex.Sdml.InheritanceModifier/Sealed.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		Sealed = 2,
	}

	///<summary>The type for the Multiplicity domain enumeration.</summary>
	[System.CLSCompliant(true)]
	public enum Multiplicity
	{
		/// <summary>
		/// ZeroMany
		/// </summary>
		[DescriptionResource(@"Elremex.Sdml.Multiplicity/ZeroMany.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		ZeroMany = 0,
		/// <summary>
		/// One
		/// </summary>
		[DescriptionResource(@"Elremex.Sdml.Multiplicity/One.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		One = 1,
		/// <summary>
		/// ZeroOne
		/// </summary>
		[DescriptionResource(@"Elremex.Sdml.Multiplicity/ZeroOne.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		ZeroOne = 2,
		/// <summary>
		/// OneMany
		/// </summary>
		[DescriptionResource(@"Elremex.Sdml.Multiplicity/OneMany.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		OneMany = 3,
	}

	///<summary>The type for the TypeAccessModifier domain enumeration.</summary>
	[System.CLSCompliant(true)]
	public enum TypeAccessModifier
	{
		/// <summary>
		/// Public
		/// </summary>
		[DescriptionResource(@"Elremex.Sdml.TypeAccessModifier/Public.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		Public = 0,
		/// <summary>
		/// Private
		/// </summary>
		[DescriptionResource(@"Elremex.Sdml.TypeAccessModifier/Private.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
		Private = 1,
	}
}
