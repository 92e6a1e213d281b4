#pragma warning disable 1591

namespace Elremex.Sdml.DslPackage
{
	#region ElremexDomainModelLanguageEditorFactory class
	/// <summary>
	/// Editor factory of .sdml files: it opens a file as document data holding the model and its
	/// diagram, and shows it in a view.
	/// </summary>
	[global::System.Runtime.InteropServices.Guid("5c7a3e19-8b2d-4f64-a1c0-7e9d3b5f2a86")]
	internal sealed class ElremexDomainModelLanguageEditorFactory : global::Microsoft.VisualStudio.Modeling.Shell.ModelingEditorFactory
	{
		/// <summary>
		/// Constructs a new ElremexDomainModelLanguageEditorFactory.
		/// </summary>
		public ElremexDomainModelLanguageEditorFactory(global::System.IServiceProvider serviceProvider)
			: base(serviceProvider)
		{
		}

		protected override global::Microsoft.VisualStudio.Modeling.Shell.ModelingDocData CreateDocData(string fileName)
		{
			return new global::Elremex.Sdml.DslPackage.ElremexDomainModelLanguageDocData(this.ServiceProvider, typeof(ElremexDomainModelLanguageEditorFactory).GUID);
		}

		protected override global::Microsoft.VisualStudio.Modeling.Shell.ModelingDocView CreateDocView(global::Microsoft.VisualStudio.Modeling.Shell.ModelingDocData docData, string physicalView, out string editorCaption)
		{
			editorCaption = string.Empty;
			return new global::Elremex.Sdml.DslPackage.ElremexDomainModelLanguageDocView(docData, this.ServiceProvider);
		}
	}
	#endregion

	#region ElremexDomainModelLanguageDocData class
	/// <summary>
	/// Document data of a .sdml file: the model loaded with its diagram, from the file and the
	/// ".diagram" beside it, and saved back to both.
	/// </summary>
	internal class ElremexDomainModelLanguageDocData : global::Microsoft.VisualStudio.Modeling.Shell.ModelingDocData
	{
		public ElremexDomainModelLanguageDocData(global::System.IServiceProvider serviceProvider, global::System.Guid editorFactoryId)
			: base(serviceProvider, editorFactoryId)
		{
		}

		/// <summary>
		/// The diagram of the model.
		/// </summary>
		public global::Elremex.Sdml.DomainModelDiagram Diagram { get; private set; }

		protected override global::System.Type[] GetDomainModels()
		{
			return new global::System.Type[] { typeof(global::Microsoft.VisualStudio.Modeling.Diagrams.CoreDesignSurfaceDomainModel), typeof(global::Elremex.Sdml.ElremexDomainModelLanguageDomainModel) };
		}

		/// <summary>
		/// Loads the model and its diagram, then validates them as a document that opens.
		/// </summary>
		protected override void Load(string fileName, bool isReload)
		{
			this.SerializationResult = new global::Microsoft.VisualStudio.Modeling.SerializationResult();
			using (global::Microsoft.VisualStudio.Modeling.Transaction transaction = this.Store.TransactionManager.BeginTransaction("Load", true))
			{
				this.RootElement = global::Elremex.Sdml.ElremexDomainModelLanguageSerializationHelper.Instance.LoadModelAndDiagram(this.SerializationResult, this.Store, fileName, fileName + ".diagram", null, this.ValidationController);
				if (this.SerializationResult.Failed)
				{
					throw new global::Microsoft.VisualStudio.Modeling.SerializationException(this.SerializationResult);
				}
				transaction.Commit();
			}
			foreach (global::Elremex.Sdml.DomainModelDiagram diagram in this.Store.ElementDirectory.FindElements<global::Elremex.Sdml.DomainModelDiagram>())
			{
				this.Diagram = diagram;
			}
			this.ValidationController.Validate(this.Store, global::Microsoft.VisualStudio.Modeling.Validation.ValidationCategories.Open);
		}

		protected override void Save(string fileName)
		{
			global::Microsoft.VisualStudio.Modeling.SerializationResult result = new global::Microsoft.VisualStudio.Modeling.SerializationResult();
			global::Elremex.Sdml.ElremexDomainModelLanguageSerializationHelper.Instance.SaveModelAndDiagram(result, (global::Elremex.Sdml.DomainModel)this.RootElement, fileName, this.Diagram, fileName + ".diagram");
			if (result.Failed)
			{
				throw new global::Microsoft.VisualStudio.Modeling.SerializationException(result);
			}
		}
	}
	#endregion

	#region ElremexDomainModelLanguageDocView class
	/// <summary>
	/// View of a .sdml document: its diagram.
	/// </summary>
	internal class ElremexDomainModelLanguageDocView : global::Microsoft.VisualStudio.Modeling.Shell.ModelingDocView
	{
		public ElremexDomainModelLanguageDocView(global::Microsoft.VisualStudio.Modeling.Shell.ModelingDocData docData, global::System.IServiceProvider serviceProvider)
			: base(docData, serviceProvider)
		{
		}

		public global::Elremex.Sdml.DomainModelDiagram Diagram
		{
			get { return ((global::Elremex.Sdml.DslPackage.ElremexDomainModelLanguageDocData)this.DocData).Diagram; }
		}
	}
	#endregion
}
#pragma warning restore 1591
