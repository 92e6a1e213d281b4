/*
 * Builds the designer toolbox entries for this domain model language. CreateToolboxItems opens a
 * short-lived Store holding the core design-surface model and this language's model, so the
 * element factory can make real instances to serve as drop prototypes. It then adds seven items
 * inside one transaction and rolls that transaction back. The built item list is the only result.
 * Element tools carry a prototype from CreateElementToolPrototype. Connector tools carry no
 * prototype and instead get a second filter naming the connection kind. Subclasses can override
 * either method to change the item set or how prototypes are built.
 */
namespace Elremex.Sdml
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Globalization;
	using System.Resources;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	
	public abstract class ElremexDomainModelLanguageToolboxHelperBase
	{
		/// <summary>
		/// Every item requires ToolboxFilterString, so the items show only in designers that
		/// advertise this filter. The other three strings are attached to the matching connector
		/// items only.
		/// </summary>
		public const string ToolboxFilterString = "ElremexDomainModelLanguage.1.0";
		public const string AssociationFilterString = "Association.1.0";
		public const string GeneralizationFilterString = "Generalization.1.0";
		public const string CommentsReferenceTypesFilterString = "CommentsReferenceTypes.1.0";		
		private IServiceProvider sp;
		/// <summary>
		/// A null provider is rejected here, so ServiceProvider is never null for the Store created
		/// in CreateToolboxItems.
		/// </summary>
		protected ElremexDomainModelLanguageToolboxHelperBase(IServiceProvider serviceProvider)
		{
			if (serviceProvider == null)
			{
				throw new ArgumentNullException("serviceProvider");
			}
			
			this.sp = serviceProvider;
		}
		
		protected IServiceProvider ServiceProvider
		{
			get
			{
				return this.sp;
			}
		}
		
		/// <summary>
		/// Looks the tab name up without passing a culture, whereas CreateToolboxItems passes
		/// CurrentUICulture to each lookup.
		/// </summary>
		public static string DefaultToolboxTabName 
		{
			get
			{
				return ElremexDomainModelLanguageDomainModel.SingletonResourceManager.GetString("Domain Model ElementsToolboxTab");
			}
		}
		
		/// <summary>
		/// Hard-coded, so it must stay equal to the number of Add calls in CreateToolboxItems,
		/// which is seven. Adding or removing an item without changing this leaves the two out of
		/// step.
		/// </summary>
		public static int DefaultToolboxTabToolboxItemsCount 
		{
			get
			{
				return 7;
			}
		}
		
		public virtual IList<ModelingToolboxItem> CreateToolboxItems()
		{
			List<ModelingToolboxItem> modelingToolboxItemList = new List<ModelingToolboxItem>();
			// Both domain model types must be loaded, or the ElementFactory cannot create
			// DomainEntity, EntityAttribute, Comment or DomainEnum. The using block disposes the
			// store once the list is built. The returned items keep only their prototypes, not the
			// store itself.
			using(Store store = new Store(this.ServiceProvider, typeof(Microsoft.VisualStudio.Modeling.Diagrams.CoreDesignSurfaceDomainModel), typeof(ElremexDomainModelLanguageDomainModel)))
			{
				ResourceManager resManager = ElremexDomainModelLanguageDomainModel.SingletonResourceManager; 
				CultureInfo culture = CultureInfo.CurrentUICulture; 

				// Creating elements changes the store, which the modeling framework allows only
				// inside a transaction.
				using (Transaction t = store.TransactionManager.BeginTransaction("CreateToolboxItems"))
				{
					// Arguments in order are item id, position in the tab (1 to 7), display name,
					// bitmap, tab id, localized tab name, F1 help keyword, tooltip, prototype and
					// filters.
					modelingToolboxItemList.Add(new ModelingToolboxItem(
						"EntityToolboxItem",
						1,
						resManager.GetString("EntityToolboxItem", culture),
						(Bitmap)ImageHelper.GetImage(resManager.GetObject("EntityToolboxBitmap", culture)),
						"Domain Model ElementsToolboxTab",
						resManager.GetString("Domain Model ElementsToolboxTab", culture),
						"DomainEnttyF1Keyword",
						resManager.GetString("EntityToolboxTooltip", culture),
						CreateElementToolPrototype(store, DomainEntity.DomainClassId),
						new ToolboxItemFilterAttribute[]
						{
							new ToolboxItemFilterAttribute(ToolboxFilterString, ToolboxItemFilterType.Require)
						}
					));

					modelingToolboxItemList.Add(new ModelingToolboxItem(
						"AttributeToolboxItem",
						2,
						resManager.GetString("AttributeToolboxItem", culture),
						(Bitmap)ImageHelper.GetImage(resManager.GetObject("AttributeToolboxBitmap", culture)),
						"Domain Model ElementsToolboxTab",
						resManager.GetString("Domain Model ElementsToolboxTab", culture),
						"AttributeF1Keyword",
						resManager.GetString("AttributeToolboxTooltip", culture),
						CreateElementToolPrototype(store, EntityAttribute.DomainClassId),
						new ToolboxItemFilterAttribute[]
						{
							new ToolboxItemFilterAttribute(ToolboxFilterString, ToolboxItemFilterType.Require)
						}
					));

					// No prototype is given here, so nothing is dropped onto the diagram. The
					// one-argument filter defaults to the Allow type, so AssociationFilterString
					// tags the item as a connection tool rather than restricting where it appears.
					modelingToolboxItemList.Add(new ModelingToolboxItem(
						"AssociationToolboxItem",
						3,
						resManager.GetString("AssociationToolboxItem", culture),
						(Bitmap)ImageHelper.GetImage(resManager.GetObject("AssociationToolboxBitmap", culture)),
						"Domain Model ElementsToolboxTab",
						resManager.GetString("Domain Model ElementsToolboxTab", culture),
						"ConnectAssociationF1Keyword",
						resManager.GetString("AssociationToolboxTooltip", culture),
						null,
						new ToolboxItemFilterAttribute[]
						{
							new ToolboxItemFilterAttribute(ToolboxFilterString, ToolboxItemFilterType.Require),
							new ToolboxItemFilterAttribute(AssociationFilterString)
						}
					));

					// Same connector pattern as the association item, tagged with
					// GeneralizationFilterString.
					modelingToolboxItemList.Add(new ModelingToolboxItem(
						"GeneralizationToolboxItem",
						4,
						resManager.GetString("GeneralizationToolboxItem", culture),
						(Bitmap)ImageHelper.GetImage(resManager.GetObject("GeneralizationToolboxBitmap", culture)),
						"Domain Model ElementsToolboxTab",
						resManager.GetString("Domain Model ElementsToolboxTab", culture),
						"GeneralizationF1Keyword",
						resManager.GetString("GeneralizationToolboxTooltip", culture),
						null,
						new ToolboxItemFilterAttribute[]
						{
							new ToolboxItemFilterAttribute(ToolboxFilterString, ToolboxItemFilterType.Require),
							new ToolboxItemFilterAttribute(GeneralizationFilterString)
						}
					));

					modelingToolboxItemList.Add(new ModelingToolboxItem(
						"CommentToolboxItem",
						5,
						resManager.GetString("CommentToolboxItem", culture),
						(Bitmap)ImageHelper.GetImage(resManager.GetObject("CommentToolboxBitmap", culture)),
						"Domain Model ElementsToolboxTab",
						resManager.GetString("Domain Model ElementsToolboxTab", culture),
						"CommentF1Keyword",
						resManager.GetString("CommentToolboxTooltip", culture),
						CreateElementToolPrototype(store, Comment.DomainClassId),
						new ToolboxItemFilterAttribute[]
						{
							new ToolboxItemFilterAttribute(ToolboxFilterString, ToolboxItemFilterType.Require)
						}
					));

					// Same connector pattern again, tagged with
					// CommentsReferenceTypesFilterString.
					modelingToolboxItemList.Add(new ModelingToolboxItem(
						"CommentsReferenceTypesToolboxItem",
						6,
						resManager.GetString("CommentsReferenceTypesToolboxItem", culture),
						(Bitmap)ImageHelper.GetImage(resManager.GetObject("CommentsReferenceTypesToolboxBitmap", culture)),
						"Domain Model ElementsToolboxTab",
						resManager.GetString("Domain Model ElementsToolboxTab", culture),
						"CommentsReferenceTypesF1Keyword",
						resManager.GetString("CommentsReferenceTypesToolboxTooltip", culture),
						null,
						new ToolboxItemFilterAttribute[]
						{
							new ToolboxItemFilterAttribute(ToolboxFilterString, ToolboxItemFilterType.Require),
							new ToolboxItemFilterAttribute(CommentsReferenceTypesFilterString)
						}
					));

					modelingToolboxItemList.Add(new ModelingToolboxItem(
						"EnumerationToolboxItem",
						7,
						resManager.GetString("EnumerationToolboxItem", culture),
						(Bitmap)ImageHelper.GetImage(resManager.GetObject("EnumerationToolboxBitmap", culture)),
						"Domain Model ElementsToolboxTab",
						resManager.GetString("Domain Model ElementsToolboxTab", culture),
						"Enumeration",
						resManager.GetString("EnumerationToolboxTooltip", culture),
						CreateElementToolPrototype(store, DomainEnum.DomainClassId),
						new ToolboxItemFilterAttribute[]
						{
							new ToolboxItemFilterAttribute(ToolboxFilterString, ToolboxItemFilterType.Require)
						}
					));

					// Rolling back removes the temporary elements from the store. The prototypes
					// were already captured into the items, so the items stay usable.
					t.Rollback(); // Don't save anything to persistence!
				} 
			}
			return modelingToolboxItemList;
		}
		
		/// <summary>
		/// Creates one instance of the given domain class in the store and adds it to a group on
		/// the default partition. The group is then turned into a prototype the toolbox can drop.
		/// The true argument to AddGraph makes the element's embedded children part of the graph as
		/// well. The caller must have an open transaction on the store, as CreateToolboxItems does.
		/// </summary>
		protected virtual ElementGroupPrototype CreateElementToolPrototype(Store store, Guid domainClassId)
		{
			ModelElement modelElement = store.ElementFactory.CreateElement(domainClassId); 
			ElementGroup group = new ElementGroup(store.DefaultPartition); 
			group.AddGraph(modelElement, true); 
			return group.CreatePrototype();
		}
	} // ElremexDomainModelLanguageToolboxHelperBase
} // Elremex.Sdml
