namespace Elremex.Sdml {
	using System;
	using System.Diagnostics;
	using System.Diagnostics.CodeAnalysis;
	using System.Drawing.Design;
	using System.Collections.Generic;
	using System.IO;
	using System.Text;
	using System.Xml;
	using System.Windows.Forms.Design;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	using Microsoft.VisualStudio.Modeling.Validation;
	
	#region ElremexDomainModelLanguageSerializationHelperBase
	/// <summary>
	/// SerializationHelper for ElremexDomainModelLanguageDomainModel.
	/// </summary>
	public abstract class ElremexDomainModelLanguageSerializationHelperBase
	{
		/// <summary>
		/// Serializes the contents from a serialization result into this instance.
		/// </summary>
		/// <param name="store">Store the model contents should be loaded into. A transaction must be active.</param>
		/// <param name="fileName">The file path where the model is stored.</param>
		/// <param name="validationController">If non-null, an attempt to load the model counts as an edit and validation will be triggered on the entire model. If null, validation is not run. </param>
		/// <returns>Returns the DomainModel instance on success or if anyway an instance could be created (e.g., if a XmlException is thrown). 
		///          Returns null if no instance could be created (partial load).</returns>
		/// <exception cref="ArgumentNullException">If the fileName parameter is null.</exception>
		/// <exception cref="InvalidOperationException">If the store does not have an active transaction.</exception>
		public virtual DomainModel LoadModel(Store store, string fileName, ISchemaResolver schemaResolver, ValidationController validationController)
		{
			if (store == null)
			{
				throw new ArgumentNullException("store");
			}
			return LoadModel(new SerializationResult(), store.DefaultPartition, fileName, schemaResolver, validationController);
		}

		/// <summary>
		/// Serializes the contents from the serialization result into this instance.
		/// </summary>
		/// <param name="serializationResult">Instance of SerializationResult that stores the results of the load.</param>
		/// <param name="store">Store the model contents should be loaded into. A transaction must be active.</param>
		/// <param name="fileName">The file path where the model is stored.</param>
		/// <param name="validationController">If non-null, an attempt to load the model counts as an edit and validation will be triggered on the entire model. If null, validation is not run. </param>
		/// <returns>Returns the DomainModel instance on success or if anyway an instance could be created (e.g., if a XmlException is thrown). 
		///          Returns null if no instance could be created (partial load).</returns>
		/// <exception cref="ArgumentNullException">If the fileName parameter is null.</exception>
		/// <exception cref="InvalidOperationException">If the store does not have an active transaction.</exception>
		public virtual DomainModel LoadModel(SerializationResult serializationResult, Store store, string fileName, ISchemaResolver schemaResolver, ValidationController validationController)
		{
			if (store == null)
			{
				throw new ArgumentNullException("store");
			}
			return LoadModel(serializationResult, store.DefaultPartition, fileName, schemaResolver, validationController);
		}

		/// <summary>
		/// Serializes the contents from a serialization result into this instance.
		/// </summary>
		/// <param name="serializationResult">Instance of SerializationResult that stores the results of the load.</param>
		/// <param name="partition">Partition the model contents should be loaded into. A transaction must be active in the Store containing this partition.</param>
		/// <param name="fileName">The file path where the model is stored.</param>
		/// <param name="validationController">If non-null, an attempt to load the model counts as an edit and validation will be triggered on the entire model. If null, validation is not run. </param>
		/// <returns>Returns the DomainModel instance on success or if anyway an instance could be created (e.g., if a XmlException is thrown). 
		///          Returns null if no instance could be created (partial load).</returns>
		/// <exception cref="ArgumentNullException">If the fileName parameter is null.</exception>
		/// <exception cref="InvalidOperationException">If no transaction is active in the Store containing the Partition parameter.</exception>
		public virtual DomainModel LoadModel(SerializationResult serializationResult, Partition partition, string fileName, ISchemaResolver schemaResolver, ValidationController validationController)
		{
			if (serializationResult == null)
			{
				throw new ArgumentNullException("serializationResult");
			}
			if (partition == null)
			{
				throw new ArgumentNullException("partition");
			}
			if (string.IsNullOrEmpty(fileName))
			{
				throw new ArgumentNullException("fileName");
			}
			if (!partition.Store.TransactionActive)
			{
				throw new InvalidOperationException(ElremexDomainModelLanguageDomainModel.SingletonResourceManager.GetString("MissingTransaction"));
			}

			DomainModel rootElement = null;
			DomainClassXmlSerializer serializer = Directory.GetSerializer(DomainModel.DomainClassId);
			if (serializer != null)
			{
				// File.OpenRead throws when the file does not exist. Unlike the diagram, a missing
				// model file is never replaced by a new model.
				using (FileStream stream = File.OpenRead(fileName))
				{
					// This nested transaction runs inside the caller's transaction, which the
					// check above requires. Elements created while reading are committed into it
					// even when reading stops part-way.
					using( Transaction t = partition.Store.TransactionManager.BeginTransaction("Load Model from " + fileName, true) )
					{ 
						SerializationContext serializationContext = new SerializationContext(Directory, stream.Name, serializationResult);
						SetupMonikerResolver(serializationContext, partition.Store);
						// Files of 5 bytes or fewer are not parsed at all. They fall through to
						// the check below and get a fresh root, so an empty model file opens as a
						// new, empty model.
						if (stream.Length > 5)
						{
							XmlReaderSettings settings = new XmlReaderSettings();
							try
							{
								using (XmlReader reader = XmlReader.Create(stream, settings))
								{
									reader.MoveToContent();
									rootElement = serializer.TryCreateInstance(serializationContext, reader, partition) as DomainModel;
									if (rootElement != null && !serializationResult.Failed)
									{
										DomainClassXmlSerializer rootElementSerializer = Directory.GetSerializer(rootElement.GetDomainClass().Id);
										rootElementSerializer.ReadRootElement(serializationContext, rootElement, reader, schemaResolver);
									}
								}
							}
							catch( System.Xml.XmlException e )
							{
								SerializationUtilities.AddMessage(serializationContext, SerializationMessageKind.Error, e);
							}
						}
						// A new root is created only when nothing was read and no error was
						// recorded. If the XmlException handler marked the result as failed, no
						// root is made and null can be returned.
						if (rootElement == null && !serializationResult.Failed)
						{
							rootElement = CreateModelHelper(partition);
						}
						// The transaction is committed only if it is still active, so nothing that
						// ended it early causes a second commit.
						if( t.IsActive ) t.Commit();
					}

					// It is very important to validate *outside* of the transaction, since the SerializationValidationObserver
					// may want to open a transaction to create model error elements
					if (!serializationResult.Failed && validationController != null)
					{
						// The observer is registered only for this Validate call. Disposing it
						// removes it from the controller, so messages from later validations do
						// not land in this result.
						using (SerializationValidationObserver observer = new SerializationValidationObserver(serializationResult, validationController))
						{
							validationController.Validate(partition, ValidationCategories.Load);
						}
					}
				}
			}
			// The result is null when no serializer is registered for DomainModel, or when reading
			// failed before a root could be created.
			return rootElement;
		}

		/// <summary>
		/// Serializes the model into an Xml file.
		/// </summary>
		/// <param name="serializationResult">Instance of SerializationResult that stores the items to be saved.</param>
		/// <param name="modelRoot">Root element for the model being saved.</param>
		/// <param name="fileName">The file path where the model is to be stored as Xml.</param>
		public virtual void SaveModel(SerializationResult serializationResult, DomainModel modelRoot, string fileName)
		{
			// The defaults are UTF-8, with optional properties that hold their default value left
			// out.
			SaveModel(serializationResult, modelRoot, fileName, Encoding.UTF8, false);
		}

		/// <summary>
		/// Serializes the contents from a serialization result into this instance.
		/// </summary>
		/// <param name="serializationResult">Instance of SerializationResult that stores the items to be saved.</param>
		/// <param name="modelRoot">Root element for the model being saved.</param>
		/// <param name="fileName">The file path where the model is to be stored as Xml.</param>
		/// <param name="writeOptionalPropertiesWithDefaultValue">A value indicating whether properties that are not required in the schema and have a default value should be saved in the stream.</param>
		public virtual void SaveModel(SerializationResult serializationResult, DomainModel modelRoot, string fileName, bool writeOptionalPropertiesWithDefaultValue)
		{
			SaveModel(serializationResult, modelRoot, fileName, Encoding.UTF8, writeOptionalPropertiesWithDefaultValue);
		}
		
		/// <summary>
		/// Serializes the contents from a serialization result into this instance.
		/// </summary>
		/// <param name="serializationResult">Instance of SerializationResult that stores the items to be saved.</param>
		/// <param name="modelRoot">Root element for the model being saved.</param>
		/// <param name="fileName">The file path where the model is to be stored as Xml.</param>
		/// <param name="encoding">An <see cref="Encoding"/> instance applied to the document.</param>
		/// <param name="writeOptionalPropertiesWithDefaultValue">A value indicating whether properties that are not required in the schema and have a default value should be saved in the stream.</param>
		public virtual void SaveModel(SerializationResult serializationResult, DomainModel modelRoot, string fileName, Encoding encoding, bool writeOptionalPropertiesWithDefaultValue)
		{
			if (serializationResult == null)
			{
				throw new ArgumentNullException("serializationResult");
			}
			if (modelRoot == null)
			{
				throw new ArgumentNullException("modelRoot");
			}
			if (string.IsNullOrEmpty(fileName))
			{
				throw new ArgumentNullException("fileName");
			}
			// A result that has already failed causes nothing to be written.
			if (serializationResult.Failed)
			{
				return;
			}
			
			// write out model
			using(MemoryStream stream = InternalSaveModel(serializationResult, modelRoot, fileName, encoding, writeOptionalPropertiesWithDefaultValue))
			{
				if (!serializationResult.Failed && stream != null)
				{
					// FileMode.Create truncates an existing file. FileShare.None keeps other
					// readers and writers out while the bytes are written.
					using(FileStream file = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
					{
						using (BinaryWriter dest = new BinaryWriter(file, encoding))
						{
							// Write(byte[]) copies the bytes unchanged. The encoding given to the
							// BinaryWriter has no effect on the output, which was already encoded
							// by the StreamWriter.
							dest.Write(stream.ToArray());
						}
					}
				}
			}
		}
		
		/// <summary>
		/// This always returns a stream, never null. The stream stays empty when no serializer is
		/// registered for the root's domain class.
		/// </summary>
		private MemoryStream InternalSaveModel(SerializationResult serializationResult, DomainModel modelRoot, string fileName, Encoding encoding, bool writeOptionalPropertiesWithDefaultValue)
		{
			// write out model
			MemoryStream stream = new MemoryStream();
			DomainClassXmlSerializer serializer = Directory.GetSerializer(modelRoot.GetDomainClass().Id);
			if (serializer != null)
			{
				SerializationContext serializationContext = new SerializationContext(Directory, fileName, serializationResult);
				serializationContext.WriteOptionalPropertiesWithDefaultValue = writeOptionalPropertiesWithDefaultValue;
				XmlWriterSettings settings = new XmlWriterSettings();
				settings.Indent = true;
				settings.Encoding = encoding;
				// Disposing the StreamWriter also closes the MemoryStream. ToArray and GetBuffer
				// still work on a closed MemoryStream, which is what the callers rely on. The
				// StreamWriter writes the encoding's preamble first, a byte order mark in the case
				// of UTF-8.
				using (StreamWriter writer = new StreamWriter(stream, encoding))
				{
					using (XmlWriter xmlWriter = XmlWriter.Create(writer, settings))
					{
						serializer.WriteRootElement(serializationContext, modelRoot, xmlWriter);
					}
				}
			}
			return stream;
		}
			
		/// <summary>
		/// This mirrors InternalSaveModel for diagrams. The returned stream is likewise never null
		/// and stays empty without a serializer.
		/// </summary>
		private MemoryStream InternalSaveDiagram(SerializationResult serializationResult, DomainModelDiagram diagram, string diagramFileName, Encoding encoding, bool writeOptionalPropertiesWithDefaultValue)
		{
			// write out diagram
			MemoryStream stream = new MemoryStream();
			DomainClassXmlSerializer serializer = Directory.GetSerializer(diagram.GetDomainClass().Id);
			if (serializer != null)
			{
				SerializationContext serializationContext = new SerializationContext(Directory, diagramFileName, serializationResult);
				serializationContext.WriteOptionalPropertiesWithDefaultValue = writeOptionalPropertiesWithDefaultValue;
				XmlWriterSettings settings = new XmlWriterSettings();
				settings.Indent = true;
				settings.Encoding = encoding;
				using (StreamWriter writer = new StreamWriter(stream, encoding))
				{
					using (XmlWriter xmlWriter = XmlWriter.Create(writer, settings))
					{
						serializer.WriteRootElement(serializationContext, diagram, xmlWriter);
					}
				}
			}
			return stream;
		}

		/// <summary>
		/// Helper function to create the model root
		/// </summary>
		/// <param name="modelPartition">The partition in which the model root should be created</param>
		/// <returns>The created model root element</returns>
		protected internal virtual DomainModel CreateModelHelper(Partition modelPartition)
		{
			DomainModel rootElement = new DomainModel(modelPartition);
			return rootElement;
		}

		/// <summary>
		/// Helper function to create a new diagram and model root element, driven from a UI Load command. 
		/// </summary>
		public virtual DomainModel LoadModelAndDiagram(Store store, string modelFileName, string diagramFileName, ISchemaResolver schemaResolver, ValidationController validationController)
		{ 
			return LoadModelAndDiagram(new SerializationResult(), store, modelFileName, diagramFileName, schemaResolver, validationController);
		}
		/// <summary>
		/// Helper function to create a new diagram and model root element, driven from a UI Load command. 
		/// </summary>
		public virtual DomainModel LoadModelAndDiagram(SerializationResult serializationResult, Store store, string modelFileName, string diagramFileName, ISchemaResolver schemaResolver, ValidationController validationController)
		{
			if (store == null)
			{
				throw new ArgumentNullException("store");
			}
			return LoadModelAndDiagram(serializationResult, store.DefaultPartition, modelFileName, store.DefaultPartition, diagramFileName, schemaResolver, validationController);
		}

		/// <summary>
		/// Helper function to create a new diagram and model root element, driven from a UI Load command. 
		/// </summary>
		public virtual DomainModel LoadModelAndDiagram(SerializationResult serializationResult, Partition modelPartition, string modelFileName, Partition diagramPartition, string diagramFileName, ISchemaResolver schemaResolver, ValidationController validationController)
		{ 
			if (serializationResult == null)
			{
				throw new ArgumentNullException("serializationResult");
			}
			if (modelPartition == null)
			{
				throw new ArgumentNullException("modelPartition");
			}
			if (diagramPartition == null)
			{
				throw new ArgumentNullException("diagramPartition");
			}
			if (string.IsNullOrEmpty(diagramFileName))
			{
				throw new ArgumentNullException("diagramFileName");
			}
			// Only the diagram store is checked here. LoadModel checks the model store and the
			// model file name itself.
			if (!diagramPartition.Store.TransactionActive)
			{
				throw new InvalidOperationException(ElremexDomainModelLanguageDomainModel.SingletonResourceManager.GetString("MissingTransaction"));
			}

			// The model is loaded first. If that fails, the diagram is not touched and the
			// possibly null or partial root is returned.
			DomainModel modelRoot = this.LoadModel(serializationResult, modelPartition, modelFileName, schemaResolver, validationController);
			if (serializationResult.Failed)
			{
				return modelRoot;
			}
			
			DomainModelDiagram diagram = null;
			DomainClassXmlSerializer serializer = Directory.GetSerializer(DomainModelDiagram.DomainClassId);
			if (serializer != null)
			{
				// A missing diagram file is not an error. A new empty diagram is created, and no
				// diagram validation runs.
				if (!File.Exists(diagramFileName))
				{
					diagram = CreateDiagramHelper(diagramPartition, modelRoot);
				}
				else
				{
					using (FileStream stream = File.OpenRead(diagramFileName))
					{
						SerializationContext serializationContext = new SerializationContext(Directory, stream.Name, serializationResult);
						SetupMonikerResolver(serializationContext, diagramPartition.Store);
						using (Transaction t = diagramPartition.Store.TransactionManager.BeginTransaction("LoadDiagram", true))
						{
							if (stream.Length > 5)
							{
								XmlReaderSettings settings = new XmlReaderSettings();
								try
								{
									using (XmlReader reader = XmlReader.Create(stream, settings))
									{
										reader.MoveToContent();
										diagram = serializer.TryCreateInstance(serializationContext, reader, diagramPartition) as DomainModelDiagram;
										if (diagram != null)
										{
											DomainClassXmlSerializer diagramSerializer = Directory.GetSerializer(diagram.GetDomainClass().Id);
											diagramSerializer.ReadRootElement(serializationContext, diagram, reader, schemaResolver);
										}
									}
								}
								catch( System.Xml.XmlException e )
								{
									SerializationUtilities.AddMessage(serializationContext, SerializationMessageKind.Error, e);
								}
								// On failure the rollback discards any shapes created while
								// reading. The diagram is cleared so none is returned or replaced
								// by a new one, and the IsActive check below then skips the
								// commit.
								if (serializationResult.Failed)
								{
									diagram = null;
									t.Rollback();
								}
							}
							// A new diagram is made only when the file was too short to parse, or
							// parsing produced no diagram without recording an error.
							if ((diagram == null) && (!serializationResult.Failed))
							{
								diagram = CreateDiagramHelper(diagramPartition, modelRoot);
							}
							if( t.IsActive ) t.Commit();
						}
						// It is very important to validate *outside* of the transaction, since the SerializationValidationObserver
						// may want to open a transaction to create model error elements
						if (!serializationResult.Failed && validationController != null)
						{
							using (SerializationValidationObserver observer = new SerializationValidationObserver(serializationResult, validationController))
							{
								validationController.Validate(diagramPartition, ValidationCategories.Load);
							}
						}
					}
				}
			
				// A diagram may exist while the result has failed when its validation added
				// errors. It then gets PostDeserialization(false) and is neither linked to the
				// model nor checked for orphans.
				if (diagram != null)
				{
					if (!serializationResult.Failed)
					{
						// The diagram is linked to the model root before PostDeserialization and
						// the orphan check, both of which run only after a clean load.
						diagram.ModelElement = modelRoot;
						diagram.PostDeserialization(true);
						CheckForOrphanedShapes(diagram, serializationResult);
					}
					else
					{
						diagram.PostDeserialization(false);
					}
				}
			}
		
			return modelRoot;
		}
		
		/// <summary>
		/// Helper function to create a new diagram.
		/// </summary>
		/// <param name="diagramPartition">The partition in which the diagram should be created</param>
		/// <param name="modelRoot">The root model element created or loaded for this model.</param>
		/// <returns>The created diagram root element</returns>
		protected internal virtual DomainModelDiagram CreateDiagramHelper(Partition diagramPartition, ModelElement modelRoot)
		{
			DomainModelDiagram diagram = new DomainModelDiagram(diagramPartition);
			return diagram;
		}

		/// <summary>
		/// Serializes the contents of the model and all diagrams into Xml files.
		/// </summary>
		public virtual void SaveModelAndDiagram(SerializationResult serializationResult, DomainModel modelRoot, string modelFileName, DomainModelDiagram diagram, string diagramFileName)
		{
			SaveModelAndDiagram(serializationResult, modelRoot, modelFileName, diagram, diagramFileName, Encoding.UTF8, false);
		}

		/// <summary>
		/// Serializes the contents of the model and all diagrams into Xml files.
		/// </summary>
		public virtual void SaveModelAndDiagram(SerializationResult serializationResult, DomainModel modelRoot, string modelFileName, DomainModelDiagram diagram, string diagramFileName, bool writeOptionalPropertiesWithDefaultValue)
		{
			this.SaveModelAndDiagram(serializationResult, modelRoot, modelFileName, diagram, diagramFileName, Encoding.UTF8, writeOptionalPropertiesWithDefaultValue);
		}

		/// <summary>
		/// Serializes the contents of the model and diagram into Xml files.
		/// </summary>
		/// <param name="serializationResult">Instance of SerializationResult that stores the items to be saved.</param>
		/// <param name="modelRoot">The model being saved.</param>
		/// <param name="modelFileName">The file path where the Model is to be stored as Xml</param>
		/// <param name="diagram">The diagram projected over this model, being saved.</param>
		/// <param name="diagramFileName">The file path where the Diagram is to be stored as Xml.</param>
		/// <param name="encoding">An <see cref="Encoding"/> instance applied to the documents.</param>
		/// <param name="writeOptionalPropertiesWithDefaultValue">A value indicating whether properties that are not required in the schema and have a default value should be saved in the stream.</param>
		public virtual void SaveModelAndDiagram(SerializationResult serializationResult, DomainModel modelRoot, string modelFileName, DomainModelDiagram diagram, string diagramFileName, Encoding encoding, bool writeOptionalPropertiesWithDefaultValue)
		{
			if (serializationResult == null)
			{
				throw new ArgumentNullException("serializationResult");
			}
			if (string.IsNullOrEmpty(modelFileName))
			{
				throw new ArgumentNullException("modelFileName");
			}
			if (diagram == null)
			{
				throw new ArgumentNullException("diagram");
			}
			if (string.IsNullOrEmpty(diagramFileName))
			{
				throw new ArgumentNullException("diagramFileName");
			}
			// A result that has already failed causes nothing to be written.
			if (serializationResult.Failed)
			{
				return;
			}

			// Both documents are built in memory before either file is written. A failure in
			// either serialization leaves both files untouched. The model file is written first,
			// so a write error on the diagram file leaves a new model file beside an old diagram
			// file.
			using(MemoryStream model = InternalSaveModel(serializationResult, modelRoot, modelFileName, encoding, writeOptionalPropertiesWithDefaultValue))
			{
				if (serializationResult.Failed)
				{
					return;
				}
				using(MemoryStream stream = InternalSaveDiagram(serializationResult, diagram, diagramFileName, encoding, writeOptionalPropertiesWithDefaultValue))
				{ 
					if (!serializationResult.Failed)
					{
						if (model != null)
						{
							using(FileStream file = new FileStream(modelFileName, FileMode.Create, FileAccess.Write, FileShare.None))
							{
								using (BinaryWriter dest = new BinaryWriter(file, encoding))
								{
									dest.Write(model.ToArray());
								}
							}
						}
						if (stream != null)
						{
							using(FileStream file = new FileStream(diagramFileName, FileMode.Create, FileAccess.Write, FileShare.None))
							{
								using (BinaryWriter dest = new BinaryWriter(file, encoding))
								{
									dest.Write(stream.ToArray());
								}
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Serializes the diagram into Xml file.
		/// </summary>
		/// <param name="serializationResult">Instance of SerializationResult that stores the items to be saved.</param>
		/// <param name="diagram">The diagram being saved.</param>
		/// <param name="diagramFileName">The file path where the Diagram is to be stored as Xml.</param>
		public virtual void SaveDiagram(SerializationResult serializationResult, DomainModelDiagram diagram, string diagramFileName)
		{
			SaveDiagram(serializationResult, diagram, diagramFileName, Encoding.UTF8, false);
		}

		/// <summary>
		/// Serializes the diagram into Xml file.
		/// </summary>
		/// <param name="serializationResult">Instance of SerializationResult that stores the items to be saved.</param>
		/// <param name="diagram">The diagram being saved.</param>
		/// <param name="diagramFileName">The file path where the Diagram is to be stored as Xml.</param>
		/// <param name="writeOptionalPropertiesWithDefaultValue">A value indicating whether properties that are not required in the schema and have a default value should be saved in the stream. </param>
		public virtual void SaveDiagram(SerializationResult serializationResult, DomainModelDiagram diagram, string diagramFileName, bool writeOptionalPropertiesWithDefaultValue)
		{
			this.SaveDiagram(serializationResult, diagram, diagramFileName, Encoding.UTF8, writeOptionalPropertiesWithDefaultValue);
		}
		
		/// <summary>
		/// Serializes the diagram into Xml file.
		/// </summary>
		/// <param name="serializationResult">Instance of SerializationResult that stores the items to be saved.</param>
		/// <param name="diagram">The diagram being saved.</param>
		/// <param name="diagramFileName">The file path where the Diagram is to be stored as Xml.</param>
		/// <param name="encoding">An <see cref="Encoding"/> instance applied to the documents.</param>
		/// <param name="writeOptionalPropertiesWithDefaultValue">A value indicating whether properties that are not required in the schema and have a default value should be saved in the stream.</param>
		public virtual void SaveDiagram(SerializationResult serializationResult, DomainModelDiagram diagram, string diagramFileName, Encoding encoding, bool writeOptionalPropertiesWithDefaultValue)
		{
			if (serializationResult == null)
			{
				throw new ArgumentNullException("serializationResult");
			}
			if (diagram == null)
			{
				throw new ArgumentNullException("diagram");
			}
			if (string.IsNullOrEmpty(diagramFileName))
			{
				throw new ArgumentNullException("diagramFileName");
			}
			if (serializationResult.Failed)
			{
				return;
			}

			using(MemoryStream stream = InternalSaveDiagram(serializationResult, diagram, diagramFileName, encoding, writeOptionalPropertiesWithDefaultValue))
			{ 
				if (!serializationResult.Failed && stream != null)
				{
					using(FileStream file = new FileStream(diagramFileName, FileMode.Create, FileAccess.Write, FileShare.None))
					{
						using (BinaryWriter dest = new BinaryWriter(file, encoding))
						{
							dest.Write(stream.ToArray());
						}
					}
				}
			}
			
		}
		
		/// <summary>
		/// Serializes the contents of the model root to an xml string.  It will omit any XML
		/// header information to make it easy to incorporate the output in another xml document
		/// </summary>
		/// <param name="modelRoot">The model being serialized.</param>
		/// <param name="encoding">An <see cref="Encoding"/> instance applied to the document.</param>
		public virtual string GetSerializedModelString(DomainModel modelRoot, Encoding encoding)
		{
			string returnValue = string.Empty;
			// A null root yields an empty string, as does a failed serialization.
			if (modelRoot == null) return returnValue;

			SerializationResult serializationResult = new SerializationResult();

			using(MemoryStream stream = InternalSaveModel(serializationResult, modelRoot, string.Empty, encoding, false))
			{
				if (!serializationResult.Failed && stream != null)
				{
					// GetBuffer returns the whole internal buffer, including unused capacity. For
					// example, 300 written bytes in a 512-byte buffer leave 212 zero bytes, which
					// decode to '\0' characters and are trimmed below.
					char[] chars = encoding.GetChars(stream.GetBuffer());
					returnValue = new string(chars);
					
					// Anything before the first '<', such as a decoded byte order mark, is cut
					// off. When there is no '<' (-1) or it is already at 0, the string is kept as
					// is.
					int startIndex = returnValue.IndexOf('<');
					if (startIndex > 0)
					{
						returnValue = returnValue.Substring(startIndex);
					}
					returnValue = returnValue.TrimEnd(new char[] {'\0'});
				}
			}
			return returnValue;
		}

		#region save/load support methods		
		/// <summary>
		/// Serializer directory for DomainModel
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected virtual DomainXmlSerializerDirectory Directory
		{
			[DebuggerStepThrough]
			get
			{
				// The directory is built once per helper instance and then reused. It holds the
				// design-surface serializers as well as this language's serializers.
				if (directory == null)
				{
					directory = new DomainXmlSerializerDirectory();
					// these are the other serializers for DomainModel
					directory.AddBehavior(Microsoft.VisualStudio.Modeling.Diagrams.CoreDesignSurfaceSerializationBehavior.Instance);
					directory.AddBehavior(ElremexDomainModelLanguageSerializationBehavior.Instance);
				}
				return directory;
			}
		}
		private DomainXmlSerializerDirectory directory;
		
		/// <summary>
		/// Returns the MonikerResolvers needed for this DomainModel
		/// </summary>
		/// <param name="store">A valid store containing this DomainModel</param>
		/// <returns>A dictionary of Guid and IMonikerResolver for this DomainModel</returns>
		protected internal virtual IDictionary<Guid, IMonikerResolver> GetMonikerResolvers(Store store)
		{
			if (store == null)
			{
				throw new ArgumentNullException("store");
			}
			// The resolvers are keyed by domain model id. The dictionary and its resolvers are
			// newly built on every call.
			return new Dictionary<Guid, IMonikerResolver>
			{
				{ Microsoft.VisualStudio.Modeling.Diagrams.CoreDesignSurfaceDomainModel.DomainModelId, new Microsoft.VisualStudio.Modeling.Diagrams.CoreDesignSurfaceSerializationBehaviorMonikerResolver(store, Directory) },
				{ ElremexDomainModelLanguageDomainModel.DomainModelId, new ElremexDomainModelLanguageSerializationBehaviorMonikerResolver(store, Directory) },
			};
		}

		/// <summary>
		/// Helper methods to add missing MonikerResolvers to the store's MonikerResolver collection
		/// </summary>
		/// <param name="serializationContext">Current SerializationContext</param>
		/// <param name="store">Current Store</param>
		protected virtual void SetupMonikerResolver(SerializationContext serializationContext, Store store)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (store == null)
			{
				throw new ArgumentNullException("store");
			}
			IDictionary<Guid, IMonikerResolver> allBehaviorMonikerResolvers = GetMonikerResolvers(store);
			foreach (KeyValuePair<Guid, IMonikerResolver> item in allBehaviorMonikerResolvers)
			{
				// A resolver already registered in the store is kept, and only missing ones are
				// added. Repeated loads into one store therefore reuse the first resolver for each
				// domain model.
				IMonikerResolver monikerResolver = store.FindMonikerResolver(item.Key);
				if (monikerResolver == null)
				{
					monikerResolver = item.Value;
					store.AddMonikerResolver(item.Key, monikerResolver);
				}
				// A reused SimpleMonikerResolver is pointed at the current context, so it works
				// with this load's context instead of one from an earlier load.
				SimpleMonikerResolver simple = monikerResolver as SimpleMonikerResolver;
				if  (simple != null)
				{
                    simple.SerializationContext = serializationContext;
				}
			}
		}

		/// <summary>
		/// PostDeserialization helper that scans through all shapes in the model
		/// to see if any have been left behind as an orphan. Any shapes that IsOrphaned 
		/// reports to be orphaned at the end of Load will be reported as an error.
        /// Shape.IsOrphaned should be overridden in cases where shapes are allowed to
        /// remain unconnected to a parent shape at the end of Load.
		/// </summary>
		/// <param name="diagram">The diagram being deserialized</param>
		/// <param name="serializationResult">Current SerializationResult</param>
		protected virtual void CheckForOrphanedShapes(Diagram diagram, SerializationResult serializationResult)
		{
			// All orphans are collected first and handled afterwards. This keeps OnOrphaned, which
			// receives the result, out of the shape iteration itself.
			List<ShapeElement> orphanedShapes = new List<ShapeElement>();
			diagram.IterateShapes(new OrphanedShapeIterator(orphanedShapes, diagram));
			foreach (ShapeElement shape in orphanedShapes)
			{
				// Handling stops at the first orphan that leaves the result failed. Later orphans
				// are not reported.
				if (serializationResult.Failed)
				{
					break;
				}
				shape.OnOrphaned(serializationResult);
			}
		}
		#endregion
		/// <summary>
		/// HandleValidationMessageObserver returns validation information
		/// individually.  We want to return the full result to the caller.
		/// This transforms incremental return to cumulative serializationResult
		/// </summary>
		private sealed class SerializationValidationObserver : ValidationMessageObserver, IDisposable
		{
			private SerializationResult serializationResult;
			private ValidationController validationController;

			internal SerializationValidationObserver(SerializationResult serializationResult, ValidationController validationController)
			{
				this.serializationResult = serializationResult;
				this.validationController = validationController;
				this.validationController.AddObserver(this);
			}

			/// <summary>
			/// The finalizer passes false, so it only drops the result reference and never calls
			/// into the controller from the finalizer thread.
			/// </summary>
			~SerializationValidationObserver()
			{
				Dispose(false);
			}

			protected override void OnValidationMessageAdded(ValidationMessage addedMessage)
			{
				// Null messages are ignored, and so is anything arriving after Dispose has cleared
				// the result.
				if (addedMessage != null && serializationResult != null)
				{
					SerializationUtilities.AddValidationMessage(serializationResult, addedMessage);
				}
				base.OnValidationMessageAdded(addedMessage);
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			private void Dispose(bool disposing)
			{
				// Removal happens only once, because the controller field is cleared right after
				// it.
				if (disposing && (this.validationController != null))
				{
					this.validationController.RemoveObserver(this);
					this.validationController = null;
				}
				this.serializationResult = null;
			}
		}
		/// <summary>
		/// Iterator helper to find all orphaned shapes
		/// </summary>
		private class OrphanedShapeIterator : IShapeIterator
		{
			private List<ShapeElement> orphanedShapes;
			private Diagram diagram;

			/// <summary>
			/// ctor
			/// </summary>
			/// <param name="orphanedShapes">Accumulate orphaned shapes in this list</param>
			/// <param name="diagram">The diagram being loaded</param>
			internal OrphanedShapeIterator(List<ShapeElement> orphanedShapes, Diagram diagram)
			{
				this.orphanedShapes = orphanedShapes;
				this.diagram = diagram;
			}

			#region IShapeIterator Implementation
			/// <summary>
			/// Called with every shape in a diagram.
			/// </summary>
			public void OnShape(ShapeElement shape)
			{
				// Which shapes count as orphaned is decided by the diagram's IsOrphaned, not by
				// this iterator.
				if (diagram.IsOrphaned(shape))
				{
					orphanedShapes.Add(shape);
				}
			}
			#endregion
		}
	}
	#endregion // ElremexDomainModelLanguageSerializationHelperBase
}
