using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace Elremex.Sdml
{
	#region Model

	[DomainObjectId("dd500921-2918-4385-af2f-196d92f23bfb")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("Elremex.Sdml.ElremexDomainModelLanguageDomainModel.Description", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("Elremex.Sdml.ElremexDomainModelLanguageDomainModel.DisplayName", typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel), "Elremex.Sdml.GeneratedCode.DomainModelResx")]
	[CLSCompliant(true)]
	public class ElremexDomainModelLanguageDomainModel : global::Microsoft.VisualStudio.Modeling.DomainModel
	{
		#region Constructor, domain model Id

		/// <summary>
		/// ElremexDomainModelLanguageDomainModel domain model Id.
		/// </summary>
		public static readonly System.Guid DomainModelId = new System.Guid(0xdd500921, 0x2918, 0x4385, 0xaf, 0x2f, 0x19, 0x6d, 0x92, 0xf2, 0x3b, 0xfb);

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="store"><see cref="Store"/> where domain model is to be loaded.</param>
		public ElremexDomainModelLanguageDomainModel(Store store)
			: base(store, DomainModelId)
		{
		}
		#endregion
		#region Domain model reflection

		/// <summary>
		/// Gets a collection of <see cref="Type"/> objects indicating the non-abstract types from this
		/// domain model. The types are different from the ones returned by the <see cref="CustomDomainModelTypes"/>
		/// property. This list is used at design. Generated classes are not supposed to override this property.
		/// For example, the base implementation may return { typeof(MyClass1), typepf(MyClass2) }, and a subclass 
		/// may return { typeof(MySubClass1) , typepf(MyClass2), typepf(MyClass3) }.
		/// </summary>
		/// <returns>Array of <see cref="Type"/> objects.</returns>
		protected sealed override Type[] GetGeneratedDomainModelTypes()
		{
			Type[] types = new Type[37];
			types[0] = typeof(global::Elremex.Sdml.NamedElement);
			types[1] = typeof(global::Elremex.Sdml.DomainModel);
			types[2] = typeof(global::Elremex.Sdml.DomainEntity);
			types[3] = typeof(global::Elremex.Sdml.EntityAttribute);
			types[4] = typeof(global::Elremex.Sdml.Comment);
			types[5] = typeof(global::Elremex.Sdml.MultipleAssociation);
			types[6] = typeof(global::Elremex.Sdml.DomainElement);
			types[7] = typeof(global::Elremex.Sdml.DomainModelElement);
			types[8] = typeof(global::Elremex.Sdml.DomainEnum);
			types[9] = typeof(global::Elremex.Sdml.EnumValue);
			types[10] = typeof(global::Elremex.Sdml.Association);
			types[11] = typeof(global::Elremex.Sdml.EntityHasAttributes);
			types[12] = typeof(global::Elremex.Sdml.DomainModelHasComments);
			types[13] = typeof(global::Elremex.Sdml.Generalization);
			types[14] = typeof(global::Elremex.Sdml.MultipleAssociationRole);
			types[15] = typeof(global::Elremex.Sdml.AssociationEntityRelationship);
			types[16] = typeof(global::Elremex.Sdml.DomainModelHasElements);
			types[17] = typeof(global::Elremex.Sdml.CommentReferencesSubjects);
			types[18] = typeof(global::Elremex.Sdml.DomainEnumHasValues);
			types[19] = typeof(global::Elremex.Sdml.DomainModelDiagram);
			types[20] = typeof(global::Elremex.Sdml.AssociationConnector);
			types[21] = typeof(global::Elremex.Sdml.MultipleAssociationRoleConnector);
			types[22] = typeof(global::Elremex.Sdml.AssociationEntityConnector);
			types[23] = typeof(global::Elremex.Sdml.GeneralizationConnector);
			types[24] = typeof(global::Elremex.Sdml.CommentConnector);
			types[25] = typeof(global::Elremex.Sdml.CommentBoxShape);
			types[26] = typeof(global::Elremex.Sdml.DomainEntityShape);
			types[27] = typeof(global::Elremex.Sdml.DomainEnumShape);
			types[28] = typeof(global::Elremex.Sdml.MultipleAssociationShape);
			types[29] = typeof(global::Elremex.Sdml.FixUpDiagram);
			types[30] = typeof(global::Elremex.Sdml.DecoratorPropertyChanged);
			types[31] = typeof(global::Elremex.Sdml.ConnectorRolePlayerChanged);
			types[32] = typeof(global::Elremex.Sdml.CompartmentItemAddRule);
			types[33] = typeof(global::Elremex.Sdml.CompartmentItemDeleteRule);
			types[34] = typeof(global::Elremex.Sdml.CompartmentItemRolePlayerChangeRule);
			types[35] = typeof(global::Elremex.Sdml.CompartmentItemRolePlayerPositionChangeRule);
			types[36] = typeof(global::Elremex.Sdml.CompartmentItemChangeRule);
			return types;
		}
		/// <summary>
		/// Describes the properties supported by this domain model. It is called
		/// once by the infrastructure. Derived classes should not override this method.
		/// </summary>
		protected sealed override global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo[] GetGeneratedDomainProperties()
		{
			global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo[] members = new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo[22];
			members[0] = new DomainMemberInfo(typeof(global::Elremex.Sdml.NamedElement),"Name", global::Elremex.Sdml.NamedElement.NameDomainPropertyId, typeof(global::Elremex.Sdml.NamedElement.NamePropertyHandler));
			members[1] = new DomainMemberInfo(typeof(global::Elremex.Sdml.DomainModel),"Namespace", global::Elremex.Sdml.DomainModel.NamespaceDomainPropertyId, typeof(global::Elremex.Sdml.DomainModel.NamespacePropertyHandler));
			members[2] = new DomainMemberInfo(typeof(global::Elremex.Sdml.DomainEntity),"InheritanceModifier", global::Elremex.Sdml.DomainEntity.InheritanceModifierDomainPropertyId, typeof(global::Elremex.Sdml.DomainEntity.InheritanceModifierPropertyHandler));
			members[3] = new DomainMemberInfo(typeof(global::Elremex.Sdml.DomainEntity),"PluralName", global::Elremex.Sdml.DomainEntity.PluralNameDomainPropertyId, typeof(global::Elremex.Sdml.DomainEntity.PluralNamePropertyHandler));
			members[4] = new DomainMemberInfo(typeof(global::Elremex.Sdml.EntityAttribute),"Type", global::Elremex.Sdml.EntityAttribute.TypeDomainPropertyId, typeof(global::Elremex.Sdml.EntityAttribute.TypePropertyHandler));
			members[5] = new DomainMemberInfo(typeof(global::Elremex.Sdml.EntityAttribute),"InitialValue", global::Elremex.Sdml.EntityAttribute.InitialValueDomainPropertyId, typeof(global::Elremex.Sdml.EntityAttribute.InitialValuePropertyHandler));
			members[6] = new DomainMemberInfo(typeof(global::Elremex.Sdml.EntityAttribute),"AllowNull", global::Elremex.Sdml.EntityAttribute.AllowNullDomainPropertyId, typeof(global::Elremex.Sdml.EntityAttribute.AllowNullPropertyHandler));
			members[7] = new DomainMemberInfo(typeof(global::Elremex.Sdml.EntityAttribute),"MaxLength", global::Elremex.Sdml.EntityAttribute.MaxLengthDomainPropertyId, typeof(global::Elremex.Sdml.EntityAttribute.MaxLengthPropertyHandler));
			members[8] = new DomainMemberInfo(typeof(global::Elremex.Sdml.EntityAttribute),"Unique", global::Elremex.Sdml.EntityAttribute.UniqueDomainPropertyId, typeof(global::Elremex.Sdml.EntityAttribute.UniquePropertyHandler));
			members[9] = new DomainMemberInfo(typeof(global::Elremex.Sdml.EntityAttribute),"NameAndType", global::Elremex.Sdml.EntityAttribute.NameAndTypeDomainPropertyId, typeof(global::Elremex.Sdml.EntityAttribute.NameAndTypePropertyHandler));
			members[10] = new DomainMemberInfo(typeof(global::Elremex.Sdml.Comment),"Text", global::Elremex.Sdml.Comment.TextDomainPropertyId, typeof(global::Elremex.Sdml.Comment.TextPropertyHandler));
			members[11] = new DomainMemberInfo(typeof(global::Elremex.Sdml.DomainModelElement),"Description", global::Elremex.Sdml.DomainModelElement.DescriptionDomainPropertyId, typeof(global::Elremex.Sdml.DomainModelElement.DescriptionPropertyHandler));
			members[12] = new DomainMemberInfo(typeof(global::Elremex.Sdml.DomainEnum),"UnderlyingType", global::Elremex.Sdml.DomainEnum.UnderlyingTypeDomainPropertyId, typeof(global::Elremex.Sdml.DomainEnum.UnderlyingTypePropertyHandler));
			members[13] = new DomainMemberInfo(typeof(global::Elremex.Sdml.EnumValue),"UnderlyingValue", global::Elremex.Sdml.EnumValue.UnderlyingValueDomainPropertyId, typeof(global::Elremex.Sdml.EnumValue.UnderlyingValuePropertyHandler));
			members[14] = new DomainMemberInfo(typeof(global::Elremex.Sdml.EnumValue),"NameAndUnderlyingValue", global::Elremex.Sdml.EnumValue.NameAndUnderlyingValueDomainPropertyId, typeof(global::Elremex.Sdml.EnumValue.NameAndUnderlyingValuePropertyHandler));
			members[15] = new DomainMemberInfo(typeof(global::Elremex.Sdml.Association),"SourceMultiplicity", global::Elremex.Sdml.Association.SourceMultiplicityDomainPropertyId, typeof(global::Elremex.Sdml.Association.SourceMultiplicityPropertyHandler));
			members[16] = new DomainMemberInfo(typeof(global::Elremex.Sdml.Association),"SourceRoleName", global::Elremex.Sdml.Association.SourceRoleNameDomainPropertyId, typeof(global::Elremex.Sdml.Association.SourceRoleNamePropertyHandler));
			members[17] = new DomainMemberInfo(typeof(global::Elremex.Sdml.Association),"TargetMultiplicity", global::Elremex.Sdml.Association.TargetMultiplicityDomainPropertyId, typeof(global::Elremex.Sdml.Association.TargetMultiplicityPropertyHandler));
			members[18] = new DomainMemberInfo(typeof(global::Elremex.Sdml.Association),"TargetRoleName", global::Elremex.Sdml.Association.TargetRoleNameDomainPropertyId, typeof(global::Elremex.Sdml.Association.TargetRoleNamePropertyHandler));
			members[19] = new DomainMemberInfo(typeof(global::Elremex.Sdml.Association),"Form", global::Elremex.Sdml.Association.FormDomainPropertyId, typeof(global::Elremex.Sdml.Association.FormPropertyHandler));
			members[20] = new DomainMemberInfo(typeof(global::Elremex.Sdml.MultipleAssociationRole),"Multiplicity", global::Elremex.Sdml.MultipleAssociationRole.MultiplicityDomainPropertyId, typeof(global::Elremex.Sdml.MultipleAssociationRole.MultiplicityPropertyHandler));
			members[21] = new DomainMemberInfo(typeof(global::Elremex.Sdml.MultipleAssociationRole),"RoleName", global::Elremex.Sdml.MultipleAssociationRole.RoleNameDomainPropertyId, typeof(global::Elremex.Sdml.MultipleAssociationRole.RoleNamePropertyHandler));
			return members;
		}
		
		/// <summary>
		/// Describes the domain roles supported by the domain model. It is called once by the
		/// infrastructure. Derived classes should not override this method.
		/// </summary>
		/// <returns>Array of <see cref="DomainRoleInfo"/> objects.</returns>
		protected sealed override global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo[] GetGeneratedDomainRoles()
		{
			global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo[] roles = new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo[18];
			roles[0] = new DomainRolePlayerInfo(typeof(global::Elremex.Sdml.Association),"Source", global::Elremex.Sdml.Association.SourceDomainRoleId);
			roles[1] = new DomainRolePlayerInfo(typeof(global::Elremex.Sdml.Association),"Target", global::Elremex.Sdml.Association.TargetDomainRoleId);
			roles[2] = new DomainRolePlayerInfo(typeof(global::Elremex.Sdml.EntityHasAttributes),"DomainEntity", global::Elremex.Sdml.EntityHasAttributes.DomainEntityDomainRoleId);
			roles[3] = new DomainRolePlayerInfo(typeof(global::Elremex.Sdml.EntityHasAttributes),"Attribute", global::Elremex.Sdml.EntityHasAttributes.AttributeDomainRoleId);
			roles[4] = new DomainRolePlayerInfo(typeof(global::Elremex.Sdml.DomainModelHasComments),"DomainModel", global::Elremex.Sdml.DomainModelHasComments.DomainModelDomainRoleId);
			roles[5] = new DomainRolePlayerInfo(typeof(global::Elremex.Sdml.DomainModelHasComments),"Comment", global::Elremex.Sdml.DomainModelHasComments.CommentDomainRoleId);
			roles[6] = new DomainRolePlayerInfo(typeof(global::Elremex.Sdml.Generalization),"Parent", global::Elremex.Sdml.Generalization.ParentDomainRoleId);
			roles[7] = new DomainRolePlayerInfo(typeof(global::Elremex.Sdml.Generalization),"SubEntity", global::Elremex.Sdml.Generalization.SubEntityDomainRoleId);
			roles[8] = new DomainRolePlayerInfo(typeof(global::Elremex.Sdml.MultipleAssociationRole),"MultipleAssociation", global::Elremex.Sdml.MultipleAssociationRole.MultipleAssociationDomainRoleId);
			roles[9] = new DomainRolePlayerInfo(typeof(global::Elremex.Sdml.MultipleAssociationRole),"Type", global::Elremex.Sdml.MultipleAssociationRole.TypeDomainRoleId);
			roles[10] = new DomainRolePlayerInfo(typeof(global::Elremex.Sdml.AssociationEntityRelationship),"MultipleAssociation", global::Elremex.Sdml.AssociationEntityRelationship.MultipleAssociationDomainRoleId);
			roles[11] = new DomainRolePlayerInfo(typeof(global::Elremex.Sdml.AssociationEntityRelationship),"AssociationClass", global::Elremex.Sdml.AssociationEntityRelationship.AssociationClassDomainRoleId);
			roles[12] = new DomainRolePlayerInfo(typeof(global::Elremex.Sdml.DomainModelHasElements),"DomainModel", global::Elremex.Sdml.DomainModelHasElements.DomainModelDomainRoleId);
			roles[13] = new DomainRolePlayerInfo(typeof(global::Elremex.Sdml.DomainModelHasElements),"Element", global::Elremex.Sdml.DomainModelHasElements.ElementDomainRoleId);
			roles[14] = new DomainRolePlayerInfo(typeof(global::Elremex.Sdml.CommentReferencesSubjects),"Comment", global::Elremex.Sdml.CommentReferencesSubjects.CommentDomainRoleId);
			roles[15] = new DomainRolePlayerInfo(typeof(global::Elremex.Sdml.CommentReferencesSubjects),"Subject", global::Elremex.Sdml.CommentReferencesSubjects.SubjectDomainRoleId);
			roles[16] = new DomainRolePlayerInfo(typeof(global::Elremex.Sdml.DomainEnumHasValues),"DomainEnum", global::Elremex.Sdml.DomainEnumHasValues.DomainEnumDomainRoleId);
			roles[17] = new DomainRolePlayerInfo(typeof(global::Elremex.Sdml.DomainEnumHasValues),"EnumValue", global::Elremex.Sdml.DomainEnumHasValues.EnumValueDomainRoleId);
			return roles;
		}
		#endregion
		#region Factory methods
		private static Dictionary<Type, int> createElementMap;

		/// <summary>
		/// Called by the framework to create and initialize a model element.
		/// </summary>
		/// <param name="partition">The partition in which to create an element.</param>
		/// <param name="elementType">The type to be created. The caller can instantiate an object
		/// of any native domain type, including abstract types.</param>
		/// <param name="propertyAssignments">One of the purposes of this argument is to provide property
		/// initialization values to be used during initialization. These values are suitable for initializing
		/// properties used by OnInitialize rules.</param>
		/// <returns>Newly created element.</returns>
		public sealed override ModelElement CreateElement(Partition partition, Type elementType, PropertyAssignment[] propertyAssignments)
		{
			if (elementType == null) throw new ArgumentNullException("elementType");
			
			// The map is filled lazily and then kept in a static field for the life of the
			// process. The check and the fill are not synchronized. The capacity of 20 only
			// presizes the dictionary; there are 17 entries.
			if (createElementMap == null)
			{
				createElementMap = new Dictionary<Type, int>(20);
				createElementMap.Add(typeof(global::Elremex.Sdml.DomainModel), 0);
				createElementMap.Add(typeof(global::Elremex.Sdml.DomainEntity), 1);
				createElementMap.Add(typeof(global::Elremex.Sdml.EntityAttribute), 2);
				createElementMap.Add(typeof(global::Elremex.Sdml.Comment), 3);
				createElementMap.Add(typeof(global::Elremex.Sdml.MultipleAssociation), 4);
				createElementMap.Add(typeof(global::Elremex.Sdml.DomainEnum), 5);
				createElementMap.Add(typeof(global::Elremex.Sdml.EnumValue), 6);
				createElementMap.Add(typeof(global::Elremex.Sdml.DomainModelDiagram), 7);
				createElementMap.Add(typeof(global::Elremex.Sdml.AssociationConnector), 8);
				createElementMap.Add(typeof(global::Elremex.Sdml.MultipleAssociationRoleConnector), 9);
				createElementMap.Add(typeof(global::Elremex.Sdml.AssociationEntityConnector), 10);
				createElementMap.Add(typeof(global::Elremex.Sdml.GeneralizationConnector), 11);
				createElementMap.Add(typeof(global::Elremex.Sdml.CommentConnector), 12);
				createElementMap.Add(typeof(global::Elremex.Sdml.CommentBoxShape), 13);
				createElementMap.Add(typeof(global::Elremex.Sdml.DomainEntityShape), 14);
				createElementMap.Add(typeof(global::Elremex.Sdml.DomainEnumShape), 15);
				createElementMap.Add(typeof(global::Elremex.Sdml.MultipleAssociationShape), 16);
			}
			int index;
			if (!createElementMap.TryGetValue(elementType, out index))
			{
				// The resource string is expected to contain a {0} placeholder, which receives the
				// short name of the requested type.
				string message = string.Format(System.Globalization.CultureInfo.CurrentCulture, global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel.SingletonResourceManager.GetString("UnrecognizedElementType"), elementType.Name);
				throw new ArgumentException(message, "elementType");
			}
			switch (index)
			{
				case 0:
					return new global::Elremex.Sdml.DomainModel(partition, propertyAssignments);
				case 1:
					return new global::Elremex.Sdml.DomainEntity(partition, propertyAssignments);
				case 2:
					return new global::Elremex.Sdml.EntityAttribute(partition, propertyAssignments);
				case 3:
					return new global::Elremex.Sdml.Comment(partition, propertyAssignments);
				case 4:
					return new global::Elremex.Sdml.MultipleAssociation(partition, propertyAssignments);
				case 5:
					return new global::Elremex.Sdml.DomainEnum(partition, propertyAssignments);
				case 6:
					return new global::Elremex.Sdml.EnumValue(partition, propertyAssignments);
				case 7:
					return new global::Elremex.Sdml.DomainModelDiagram(partition, propertyAssignments);
				case 8:
					return new global::Elremex.Sdml.AssociationConnector(partition, propertyAssignments);
				case 9:
					return new global::Elremex.Sdml.MultipleAssociationRoleConnector(partition, propertyAssignments);
				case 10:
					return new global::Elremex.Sdml.AssociationEntityConnector(partition, propertyAssignments);
				case 11:
					return new global::Elremex.Sdml.GeneralizationConnector(partition, propertyAssignments);
				case 12:
					return new global::Elremex.Sdml.CommentConnector(partition, propertyAssignments);
				case 13:
					return new global::Elremex.Sdml.CommentBoxShape(partition, propertyAssignments);
				case 14:
					return new global::Elremex.Sdml.DomainEntityShape(partition, propertyAssignments);
				case 15:
					return new global::Elremex.Sdml.DomainEnumShape(partition, propertyAssignments);
				case 16:
					return new global::Elremex.Sdml.MultipleAssociationShape(partition, propertyAssignments);
				default:
					return null;
			}
		}

		private static Dictionary<Type, int> createElementLinkMap;

		/// <summary>
		/// Called by the framework to create element links of a specific type.
		/// </summary>
		/// <param name="partition">Partition in which to create new link.</param>
		/// <param name="elementLinkType">The type of element link to create.</param>
		/// <param name="roleAssignments">The roles to be played. This argument is mandatory, as the framework
		/// cannot instantiate previously loaded element links without the role assignments. This is needed
		/// to check the proper multiplicities of the relationship.</param>
		/// <param name="propertyAssignments">Optional property assignments.</param>
		/// <returns>Newly created element link, or <see langword="null"/> if no type matches.</returns>
		public sealed override ElementLink CreateElementLink(Partition partition, Type elementLinkType, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
		{
			if (elementLinkType == null) throw new ArgumentNullException("elementLinkType");
			if (roleAssignments == null) throw new ArgumentNullException("roleAssignments");
			
			// The map is filled lazily in the same unsynchronized way. It has 9 entries, one for
			// each relationship listed in GetGeneratedDomainModelTypes.
			if (createElementLinkMap == null)
			{
				createElementLinkMap = new Dictionary<Type, int>(9);
				createElementLinkMap.Add(typeof(global::Elremex.Sdml.Association), 0);
				createElementLinkMap.Add(typeof(global::Elremex.Sdml.EntityHasAttributes), 1);
				createElementLinkMap.Add(typeof(global::Elremex.Sdml.DomainModelHasComments), 2);
				createElementLinkMap.Add(typeof(global::Elremex.Sdml.Generalization), 3);
				createElementLinkMap.Add(typeof(global::Elremex.Sdml.MultipleAssociationRole), 4);
				createElementLinkMap.Add(typeof(global::Elremex.Sdml.AssociationEntityRelationship), 5);
				createElementLinkMap.Add(typeof(global::Elremex.Sdml.DomainModelHasElements), 6);
				createElementLinkMap.Add(typeof(global::Elremex.Sdml.CommentReferencesSubjects), 7);
				createElementLinkMap.Add(typeof(global::Elremex.Sdml.DomainEnumHasValues), 8);
			}
			int index;
			if (!createElementLinkMap.TryGetValue(elementLinkType, out index))
			{
				string message = string.Format(System.Globalization.CultureInfo.CurrentCulture, global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel.SingletonResourceManager.GetString("UnrecognizedElementLinkType"), elementLinkType.Name);
				throw new ArgumentException(message, "elementLinkType");
			}
			switch (index)
			{
				case 0:
					return new global::Elremex.Sdml.Association(partition, roleAssignments, propertyAssignments);
				case 1:
					return new global::Elremex.Sdml.EntityHasAttributes(partition, roleAssignments, propertyAssignments);
				case 2:
					return new global::Elremex.Sdml.DomainModelHasComments(partition, roleAssignments, propertyAssignments);
				case 3:
					return new global::Elremex.Sdml.Generalization(partition, roleAssignments, propertyAssignments);
				case 4:
					return new global::Elremex.Sdml.MultipleAssociationRole(partition, roleAssignments, propertyAssignments);
				case 5:
					return new global::Elremex.Sdml.AssociationEntityRelationship(partition, roleAssignments, propertyAssignments);
				case 6:
					return new global::Elremex.Sdml.DomainModelHasElements(partition, roleAssignments, propertyAssignments);
				case 7:
					return new global::Elremex.Sdml.CommentReferencesSubjects(partition, roleAssignments, propertyAssignments);
				case 8:
					return new global::Elremex.Sdml.DomainEnumHasValues(partition, roleAssignments, propertyAssignments);
				default:
					return null;
			}
		}
		#endregion
		#region Resource manager and copy/paste, drag/drop, merge, delete support

		private static global::System.Resources.ResourceManager resourceManager;

		/// <summary>
		/// Gets <see cref="ResourceManager"/> for the model.
		/// </summary>
		public override global::System.Resources.ResourceManager ResourceManager
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get { return SingletonResourceManager; }
		}

		/// <summary>
		/// Resource base name for this domain model.
		/// </summary>
		public const string ResourceBaseName = "Elremex.Sdml.GeneratedCode.DomainModelResx";

		/// <summary>
		/// Gets <see cref="ResourceManager"/> for this domain model.
		/// </summary>
		public static global::System.Resources.ResourceManager SingletonResourceManager
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The manager is created on first use without locking. It reads the embedded
				// resource set named by ResourceBaseName from this assembly. Renaming that
				// resource breaks every resource lookup, including the error messages in
				// CreateElement.
				if (resourceManager == null)
				{
					resourceManager = new global::System.Resources.ResourceManager(ResourceBaseName, typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel).Assembly);
				}
				return resourceManager;
			}
		}

		private static global::Microsoft.VisualStudio.Modeling.IElementVisitorFilter copyClosure;
		private static global::Microsoft.VisualStudio.Modeling.IElementVisitorFilter removeClosure;

		///<summary>
		///Gets the closure that corresponds to the given ClosureType.
		///</summary>
		///<param name="type">ClosureType to return the closure for.</param>
		///<param name="rootElements">Collection of elements that the closure starts with.</param>
		///<returns>Closure corresponding to the given closure type.</returns>
		public override global::Microsoft.VisualStudio.Modeling.IElementVisitorFilter GetClosureFilter(global::Microsoft.VisualStudio.Modeling.ClosureType type, System.Collections.Generic.ICollection<global::Microsoft.VisualStudio.Modeling.ModelElement> rootElements)
		{
			// Only the copy and delete closure types are served from this model. Every other
			// closure type falls through to the base implementation, and rootElements is used only
			// there.
			switch (type)
			{
				case global::Microsoft.VisualStudio.Modeling.ClosureType.CopyClosure:
					return CopyClosure;
				case global::Microsoft.VisualStudio.Modeling.ClosureType.DeleteClosure:
					return DeleteClosure;
			}
			return base.GetClosureFilter(type, rootElements);
		}

		/// <summary>
		/// The chained filter is built once and then shared by every store in the process. The
		/// model filter is added first and the core design-surface filter second. A closure is
		/// requested through GetClosureFilter, which returns this shared instance for the copy
		/// case.
		/// </summary>
		private static global::Microsoft.VisualStudio.Modeling.IElementVisitorFilter CopyClosure
		{
			get
			{
				if (copyClosure == null)
				{
					global::Microsoft.VisualStudio.Modeling.ChainingElementVisitorFilter compositeClosure = new global::Microsoft.VisualStudio.Modeling.ChainingElementVisitorFilter();
					compositeClosure.AddFilter(new global::Elremex.Sdml.ElremexDomainModelLanguageCopyClosure());
					compositeClosure.AddFilter(new global::Microsoft.VisualStudio.Modeling.Diagrams.CoreDesignSurfaceCopyClosure());
					copyClosure = compositeClosure;
				}
				return copyClosure;
			}
		}

		/// <summary>
		/// Built once and shared, the same way as CopyClosure. The model's own delete rules come
		/// first, followed by the core design-surface rules for shapes and connectors.
		/// </summary>
		private static global::Microsoft.VisualStudio.Modeling.IElementVisitorFilter DeleteClosure
		{
			get
			{
				if (removeClosure == null)
				{
					global::Microsoft.VisualStudio.Modeling.ChainingElementVisitorFilter compositeClosure = new global::Microsoft.VisualStudio.Modeling.ChainingElementVisitorFilter();
					compositeClosure.AddFilter(new global::Elremex.Sdml.ElremexDomainModelLanguageDeleteClosure());
					compositeClosure.AddFilter(new global::Microsoft.VisualStudio.Modeling.Diagrams.CoreDesignSurfaceDeleteClosure());
					removeClosure = compositeClosure;
				}
				return removeClosure;
			}
		}
		#endregion

		#region Diagram rule helpers
		/// <summary>
		/// Enables the diagram rules.
		/// </summary>
		/// <param name="store">The store that contains the domain model.</param>
		public static void EnableDiagramRules(global::Microsoft.VisualStudio.Modeling.Store store)
		{
			if (store == null)
			{
				throw new ArgumentNullException("store");
			}
			RuleManager ruleManager = store.RuleManager;
			ruleManager.EnableRule(typeof(global::Elremex.Sdml.FixUpDiagram));
			ruleManager.EnableRule(typeof(global::Elremex.Sdml.DecoratorPropertyChanged));
			ruleManager.EnableRule(typeof(global::Elremex.Sdml.ConnectorRolePlayerChanged));
			ruleManager.EnableRule(typeof(global::Elremex.Sdml.CompartmentItemAddRule));
			ruleManager.EnableRule(typeof(global::Elremex.Sdml.CompartmentItemDeleteRule));
			ruleManager.EnableRule(typeof(global::Elremex.Sdml.CompartmentItemRolePlayerChangeRule));
			ruleManager.EnableRule(typeof(global::Elremex.Sdml.CompartmentItemRolePlayerPositionChangeRule));
			ruleManager.EnableRule(typeof(global::Elremex.Sdml.CompartmentItemChangeRule));
		}

		/// <summary>
		/// Disables the diagram rules.
		/// </summary>
		/// <param name="store">The store that contains the domain model.</param>
		public static void DisableDiagramRules(global::Microsoft.VisualStudio.Modeling.Store store)
		{
			if (store == null)
			{
				throw new ArgumentNullException("store");
			}
			RuleManager ruleManager = store.RuleManager;
			ruleManager.DisableRule(typeof(global::Elremex.Sdml.FixUpDiagram));
			ruleManager.DisableRule(typeof(global::Elremex.Sdml.DecoratorPropertyChanged));
			ruleManager.DisableRule(typeof(global::Elremex.Sdml.ConnectorRolePlayerChanged));
			ruleManager.DisableRule(typeof(global::Elremex.Sdml.CompartmentItemAddRule));
			ruleManager.DisableRule(typeof(global::Elremex.Sdml.CompartmentItemDeleteRule));
			ruleManager.DisableRule(typeof(global::Elremex.Sdml.CompartmentItemRolePlayerChangeRule));
			ruleManager.DisableRule(typeof(global::Elremex.Sdml.CompartmentItemRolePlayerPositionChangeRule));
			ruleManager.DisableRule(typeof(global::Elremex.Sdml.CompartmentItemChangeRule));
		}
		#endregion
		#region Custom code

		/// <summary>
		/// This override appends InheritanceAddRule to the types the base class reports. The rule
		/// is registered with the store only because it appears in this list.
		/// </summary>
		protected override Type[] GetCustomDomainModelTypes()
		{
			//Excluding the Type of the rule can disable this
			List<Type> list = new List<Type>(base.GetCustomDomainModelTypes());
			list.Add(typeof(InheritanceAddRule));
			return list.ToArray();
		}

		#endregion
	}
	#endregion

	#region Delete closure
	/// <summary>
	/// ElremexDomainModelLanguageDeleteClosureBase delete closure.
	/// </summary>
	public class ElremexDomainModelLanguageDeleteClosureBase : IElementVisitorFilter
	{
		
		#region List of domain roles

		/// <summary>
		/// The set is created on first access, and the constructor fills it right away. Each
		/// instance keeps its own set, keyed by role id; the values are unused.
		/// </summary>
		private System.Collections.Specialized.HybridDictionary domainRoles;
		private System.Collections.Specialized.HybridDictionary DomainRoles
		{
			get
			{
				if (domainRoles == null)
				{
					domainRoles = new System.Collections.Specialized.HybridDictionary();
				}
				return domainRoles;
			}
		}

		#endregion

		/// <summary>
		/// Constructor.
		/// </summary>
		public ElremexDomainModelLanguageDeleteClosureBase()
		{
			DomainRoles.Add(EntityHasAttributes.AttributeDomainRoleId, true);
			DomainRoles.Add(DomainModelHasComments.CommentDomainRoleId, true);
			DomainRoles.Add(DomainModelHasElements.ElementDomainRoleId, true);
			DomainRoles.Add(DomainEnumHasValues.EnumValueDomainRoleId, true);
		}

		/// <summary>
		/// Visits one relationship and controls if the walker is supposed to traverse.
		/// </summary>
		/// <param name="walker">The walker being used to traverse the tree.</param>
		/// <param name="sourceElement">The source element of the relationship.</param>
		/// <param name="sourceRoleInfo">The source role to visit.</param>
		/// <param name="domainRelationshipInfo">The <see cref="DomainRelationshipInfo"/> corresponding to the relationship.</param>
		/// <param name="targetRelationship">The target relationship to visit.</param>
		/// <returns>
		/// Flags indicating if the relationship should be traversed and if the walker should yield the relationship to the client.
		/// </returns>
		public virtual VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship)
		{
			// Every relationship is walked. The decision about what gets deleted is made at the
			// role-player step.
			return VisitorFilterResult.Yes;
		}

		/// <summary>
		/// Visits one role player and controls if the walker is supposed to traverse and to yield a role player.
		/// </summary>
		/// <param name="walker">The walker being used to traverse the tree.</param>
		/// <param name="sourceElement">The source element.</param>
		/// <param name="elementLink">The source end of the relationship. May be null if the role player is at the target end.</param>
		/// <param name="targetDomainRole">The DomainRoleInfo for the role in which the role player is playing.</param>
		/// <param name="targetRolePlayer">The role player to visit.</param>
		/// <returns>
		/// Flags indicating if the role player should be traversed and if the walker should yield the role player to the client.
		/// </returns>
		public virtual VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
		{
			// The delete walk is decided here, per role player. A player is visited only when its
			// role is listed. Relationship visits are left unconditional in
			// ShouldVisitRelationship, so every link touching a deleted element is still yielded.
			if (targetDomainRole == null) throw new ArgumentNullException("targetDomainRole");
			if (!DomainRoles.Contains(targetDomainRole.Id))
			{
				return VisitorFilterResult.DoNotVisit;
			}
			return VisitorFilterResult.Yes;
		}
	}

	[CLSCompliant(true)]
	public class ElremexDomainModelLanguageDeleteClosure : ElremexDomainModelLanguageDeleteClosureBase, IElementVisitorFilter
	{
#region ElementVisitorFilter implementation: decides which element goes to the closure

		/// <summary>
		/// Constructor.
		/// </summary>
		public ElremexDomainModelLanguageDeleteClosure()
		{
		}

#endregion
	}
	#endregion

	#region Copy closure

	/// <summary>
	/// ElremexDomainModelLanguageCopyClosureBase copy closure. 
	/// </summary>
	public class ElremexDomainModelLanguageCopyClosureBase : IElementVisitorFilter
	{
		
		#region List of domain roles

		/// <summary>
		/// This set holds one role id for each instance. It is created lazily but filled in the
		/// constructor.
		/// </summary>
		private System.Collections.Specialized.HybridDictionary domainRoles;
		private System.Collections.Specialized.HybridDictionary DomainRoles
		{
			get
			{
				if (domainRoles == null)
				{
					domainRoles = new System.Collections.Specialized.HybridDictionary();
				}
				return domainRoles;
			}
		}

		#endregion

		/// <summary>
		/// Constructor.
		/// </summary>
		public ElremexDomainModelLanguageCopyClosureBase()
		{
			DomainRoles.Add(DomainEnumHasValues.EnumValueDomainRoleId, true);
		}

		/// <summary>
		/// Visits one relationship and controls if the walker is supposed to traverse.
		/// </summary>
		/// <param name="walker">The walker being used to traverse the tree.</param>
		/// <param name="sourceElement">The source element of the relationship.</param>
		/// <param name="sourceRoleInfo">The source role to visit.</param>
		/// <param name="domainRelationshipInfo">The <see cref="DomainRelationshipInfo"/> corresponding to the relationship.</param>
		/// <param name="targetRelationship">The target relationship to visit.</param>
		/// <returns>
		/// Flags indicating if the relationship should be traversed and if the walker should yield the relationship to the client.
		/// </returns>
		public virtual VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship)
		{
			// Unlike the delete closure, copy filters links by their source role as well. A
			// relationship is walked only from the owning enum's side, that is when the far end
			// plays a listed role, so a copy started from a value does not pull in its enum.
			if (sourceRoleInfo == null) throw new ArgumentNullException("sourceRoleInfo");
			if (!DomainRoles.Contains(sourceRoleInfo.OppositeDomainRole.Id))
			{
				return VisitorFilterResult.DoNotVisit;
			}
			return VisitorFilterResult.Yes;
		}

		/// <summary>
		/// Visits one role player and controls if the walker is supposed to traverse and to yield a role player.
		/// </summary>
		/// <param name="walker">The walker being used to traverse the tree.</param>
		/// <param name="sourceElement">The source element.</param>
		/// <param name="elementLink">The source end of the relationship. May be null if the role player is at the target end.</param>
		/// <param name="targetDomainRole">The DomainRoleInfo for the role in which the role player is playing.</param>
		/// <param name="targetRolePlayer">The role player to visit.</param>
		/// <returns>
		/// Flags indicating if the role player should be traversed and if the walker should yield the role player to the client.
		/// </returns>
		public virtual VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
		{
			if (targetDomainRole == null) throw new ArgumentNullException("targetDomainRole");
			if (!DomainRoles.Contains(targetDomainRole.Id))
			{
				return VisitorFilterResult.DoNotVisit;
			}
			return VisitorFilterResult.Yes;
		}
	}

	[CLSCompliant(true)]
	public class ElremexDomainModelLanguageCopyClosure : ElremexDomainModelLanguageCopyClosureBase, IElementVisitorFilter
	{
#region ElementVisitorFilter implementation: decides which element goes to the closure

		/// <summary>
		/// Constructor.
		/// </summary>
		public ElremexDomainModelLanguageCopyClosure()
		{
		}

#endregion
	}
	#endregion
}
