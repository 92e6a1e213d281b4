using System;
using System.IO;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Microsoft.VisualStudio.TextTemplating;
using Microsoft.VisualStudio.Modeling;
using Elremex.Sdml;


namespace Elremex.Sdml
{
	/// <summary>
	/// This class is the base class for directive processor ElremexDomainModelLanguageDirectiveProcessor and contains all the
	/// code that does not need to be regenerated when the t4 file changes.
	/// This class implements the RequiresProvidesDirectiveProcessor interface and derives from the RequiresProvidesDirectiveProcessor class.
	/// </summary>
	public class ElremexDomainModelLanguageDirectiveProcessorBase : RequiresProvidesDirectiveProcessor
	{
		#region Constants

		/// <summary>
		/// The name of this directive processor.
		/// </summary>
		public const string ElremexDomainModelLanguageDirectiveProcessorName = "ElremexDomainModelLanguageDirectiveProcessor";

		/// <summary>
		/// The name of the FileName parameter of the requires section of the directive.
		/// </summary>
		private const string requiresFileParameter = "FileName";

		/// <summary>
		/// The name of the Validation parameter of the requires section of the directive.
		/// </summary>
		private const string requiresValidationParameter = "Validation";

		/// <summary>
		/// The name of the DomainModel parameter of the provides section of the directive.
		/// </summary>
		private const string providesModelParameter = "DomainModel";

		/// <summary>
		/// The name of the default DomainModel parameter value of the provides section of the directive.
		/// </summary>
		private const string defaultProvidesModelParameter = "DomainModel";

		/// <summary>
		/// The name of the directive supported by this directive processor.
		/// </summary>
		private const string supportedDirectiveName = "ElremexDomainModelLanguage";
		#endregion

		#region Constructors

		/// <summary>
		/// Construct a new instance of the ElremexDomainModelLanguageDirectiveProcessorBase class.
		/// </summary>
		public ElremexDomainModelLanguageDirectiveProcessorBase()
			: base()
		{
		}

		#endregion

		#region RequiresProvidesDirectiveProcessor overriden implementation

		/// <summary>
		/// The friendly name of this directive processor.
		/// </summary>
		protected override string FriendlyName
		{
			get
			{
				return ElremexDomainModelLanguageDirectiveProcessorName;
			}
		}
        /// <summary>
		/// True once the code that is generated only once per run has been generated.
		/// </summary>
		bool oneTimeCodeGenerated = false;

		/// <summary>
		/// Determine whether directive processor supports a given directive.
		/// </summary>
		/// <param name="directiveName">Name of directive to check.</param>
		/// <returns>True if the directive is supported; otherwise, false.</returns>
		public override bool IsDirectiveSupported(string directiveName)
		{
			// Directive names match case-insensitively and culture-independently, so
			// "elremexdomainmodellanguage" in a template selects this processor as well; every
			// override below repeats the same test.
			return String.Compare(directiveName, ElremexDomainModelLanguageDirectiveProcessorBase.supportedDirectiveName, StringComparison.OrdinalIgnoreCase) == 0;
		}

		/// <summary>
		/// Starts the processing of a run.
		/// </summary>
		/// <param name="languageProvider">Indicates what CodeDomProvider is being used.</param>
		/// <param name="templateContents">The text contents of the t4 file.</param>
		/// <param name="errors">Any errors to be added to.</param>
		public override void StartProcessingRun(CodeDomProvider languageProvider, String templateContents, CompilerErrorCollection errors)
		{
			// Resetting here lets the once-per-run conversion method be emitted again for each new
			// template run; without it only the first run after construction would get the method.
			this.oneTimeCodeGenerated = false;
			base.StartProcessingRun(languageProvider, templateContents, errors);
		}

		/// <summary>
		/// Initializes the requires dictionary with parameters specific to the supported directives.
		/// </summary>
		/// <param name="directiveName">The name of the directive for which the requires dictionary is being initialized.</param>
		/// <param name="requiresDictionary">The requires dictionary to initialize with directive specific parameters.</param>
		protected override void InitializeRequiresDictionary(string directiveName, IDictionary<string, string> requiresDictionary)
		{
			if (String.Compare(directiveName, ElremexDomainModelLanguageDirectiveProcessorBase.supportedDirectiveName, StringComparison.OrdinalIgnoreCase) == 0)
			{
				// A null default marks FileName as having no fallback value, so the template must
				// supply it.
				requiresDictionary[requiresFileParameter] = null;
				// Validation defaults to empty, which later means no ValidateStore call is
				// generated.
				requiresDictionary[requiresValidationParameter] = "";
			}
		}

		/// <summary>
		/// Initializes the provides dictionary with parameters specific to the supported directives.
		/// </summary>
		/// <param name="directiveName">The name of the directive for which the provides dictionary is being initialized.</param>
		/// <param name="providesDictionary">The provides dictionary to initialize with directive specific parameters.</param>
		protected override void InitializeProvidesDictionary(string directiveName, IDictionary<string, string> providesDictionary)
		{
			if (String.Compare(directiveName, ElremexDomainModelLanguageDirectiveProcessorBase.supportedDirectiveName, StringComparison.OrdinalIgnoreCase) == 0)
			{
				// The provides name becomes the generated property name, and its lower-cased form
				// plus "Value" the backing field, so "DomainModel" yields property DomainModel and
				// field domainmodelValue.
				providesDictionary[providesModelParameter] = defaultProvidesModelParameter;
			}
		}

		/// <summary>
		/// Generates transformation specific code for the directives supported by this directive processor.
		/// </summary>
		/// <param name="directiveName">The name of the directive for which transformation specific code is being generated.</param>
		/// <param name="codeBuffer">The code buffer where the code must be generated.</param>
		/// <param name="languageProvider">The CodeDomProvider used to generate code.</param>
		/// <param name="requiresArguments">The set of specified requires parameters.</param>
		/// <param name="providesArguments">The set of specified provides parameters.</param>
		protected override void GenerateTransformCode(string directiveName, StringBuilder codeBuffer, CodeDomProvider languageProvider, IDictionary<string, string> requiresArguments, IDictionary<string, string> providesArguments)
		{
			if (String.Compare(directiveName, ElremexDomainModelLanguageDirectiveProcessorBase.supportedDirectiveName, StringComparison.OrdinalIgnoreCase) == 0
				&& languageProvider != null)
			{
				// Create private field '<provided model>Value'.
				CodeMemberField modelValueField = new CodeMemberField();
				// The lower-cased provides name keeps the field distinct from the property named
				// by the same argument; this expression must match the one used in the
				// post-initialization assignment, or the generated code will not compile.
				modelValueField.Name = providesArguments["DomainModel"].ToLower(CultureInfo.InvariantCulture) + "Value";
				modelValueField.Type = new CodeTypeReference(typeof(DomainModel));
				modelValueField.Attributes = MemberAttributes.Private;

				// Create private property '<provided model>'.
				CodeMemberProperty modelProperty = new CodeMemberProperty();
				modelProperty.Name = providesArguments["DomainModel"];
				modelProperty.Type = new CodeTypeReference(typeof(DomainModel));
				modelProperty.Attributes = MemberAttributes.Private;
				modelProperty.HasSet = false;
				modelProperty.HasGet = true;
				modelProperty.GetStatements.Add(new CodeMethodReturnStatement(new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), modelValueField.Name)));

				CodeMemberMethod convertDomainModelRelativePathToTemplateRelativePathMethod = null;
				// The path helper is emitted at most once per run, because a second copy would
				// duplicate a member in the generated class; it also needs a template file that
				// exists on disk, since its path is baked in.
				if (!oneTimeCodeGenerated && File.Exists(this.Host.TemplateFile))
				{
					// Generate vstemplate relative path conversion method.
					convertDomainModelRelativePathToTemplateRelativePathMethod = new CodeMemberMethod();
					convertDomainModelRelativePathToTemplateRelativePathMethod.Name = "ConvertDomainModelRelativePathToTemplateRelativePath";
					convertDomainModelRelativePathToTemplateRelativePathMethod.ReturnType = new CodeTypeReference(typeof(System.String));
					convertDomainModelRelativePathToTemplateRelativePathMethod.Parameters.Add(new CodeParameterDeclarationExpression(typeof(System.String), "path"));
					convertDomainModelRelativePathToTemplateRelativePathMethod.Attributes = MemberAttributes.Public;
					// The model path is embedded as a literal, already resolved by
					// PostProcessArguments, so the helper keeps working without the directive
					// arguments at transform time.
					CodeVariableDeclarationStatement modelPathDeclaration = new CodeVariableDeclarationStatement(typeof(string), "modelPath", new CodePrimitiveExpression(requiresArguments[requiresFileParameter]));
					convertDomainModelRelativePathToTemplateRelativePathMethod.Statements.Add(modelPathDeclaration);

					CodeVariableDeclarationStatement templatePathDeclaration = new CodeVariableDeclarationStatement(typeof(string), "templatePath", new CodePrimitiveExpression(this.Host.TemplateFile));
					convertDomainModelRelativePathToTemplateRelativePathMethod.Statements.Add(templatePathDeclaration);

					CodeMethodReturnStatement returnStatement = new CodeMethodReturnStatement(
						new CodeMethodInvokeExpression(
							new CodeMethodReferenceExpression(new CodeTypeReferenceExpression("Microsoft.VisualStudio.TextTemplating.VSHost.ModelingTextTransformation"), "ConvertModelRelativePathToTemplateRelativePath"),
							new CodeVariableReferenceExpression("modelPath"),
							new CodeVariableReferenceExpression("templatePath"),
							new CodeVariableReferenceExpression("path")));
					convertDomainModelRelativePathToTemplateRelativePathMethod.Statements.Add(returnStatement);
				}
				CodeGeneratorOptions generatorOptions = new CodeGeneratorOptions();
				generatorOptions.BlankLinesBetweenMembers = true;
				generatorOptions.IndentString = "    ";
				// VerbatimOrder keeps members in the order written here, so the field precedes the
				// property that reads it.
				generatorOptions.VerbatimOrder = true;
				generatorOptions.BracingStyle = "C";
				// The writer wraps the shared code buffer, so generated text is appended to what
				// earlier directives wrote rather than replacing it.
				using (StringWriter transformCodeWriter = new StringWriter(codeBuffer, CultureInfo.InvariantCulture))
				{
					// Write out method declarations.
					languageProvider.GenerateCodeFromMember(modelValueField, transformCodeWriter, generatorOptions);
					languageProvider.GenerateCodeFromMember(modelProperty, transformCodeWriter, generatorOptions);
					if (convertDomainModelRelativePathToTemplateRelativePathMethod != null)
					{
						languageProvider.GenerateCodeFromMember(convertDomainModelRelativePathToTemplateRelativePathMethod, transformCodeWriter, generatorOptions);
					}
				}
				// Set even when the helper was skipped because the template file was missing, so
				// later directives in the same run never emit it.
				oneTimeCodeGenerated = true;
			}
		}

		/// <summary>
		/// Generates pre-initialization specific code for the directives supported by this directive processor.
		/// </summary>
		/// <param name="directiveName">The name of the directive for which pre-initialization specific code is being generated.</param>
		/// <param name="codeBuffer">The code buffer where the code must be generated.</param>
		/// <param name="languageProvider">The CodeDomProvider used to generate code.</param>
		/// <param name="requiresArguments">The set of specified requires parameters.</param>
		/// <param name="providesArguments">The set of specified provides parameters.</param>
		protected override void GeneratePreInitializationCode(string directiveName, StringBuilder codeBuffer, CodeDomProvider languageProvider, IDictionary<string, string> requiresArguments, IDictionary<string, string> providesArguments)
		{
			if (String.Compare(directiveName, ElremexDomainModelLanguageDirectiveProcessorBase.supportedDirectiveName, StringComparison.OrdinalIgnoreCase) == 0
				&& languageProvider != null)
			{
				// Create method invocation statements for 'AddDomainModel' method.
				string[] modelTypes = new string[] {
					"Microsoft.VisualStudio.Modeling.Diagrams.CoreDesignSurfaceDomainModel", 
					"Elremex.Sdml.ElremexDomainModelLanguageDomainModel"
				};

				CodeGeneratorOptions generatorOptions = new CodeGeneratorOptions();
				generatorOptions.BlankLinesBetweenMembers = true;
				generatorOptions.IndentString = "    ";
				generatorOptions.VerbatimOrder = true;
				generatorOptions.BracingStyle = "C";

				using (StringWriter transformCodeWriter = new StringWriter(codeBuffer, CultureInfo.InvariantCulture))
				{
					// Core design-surface model first, then this language's model, so its types
					// can build on the diagram types when the store is created.
					foreach (string modelType in modelTypes)
					{
						CodeExpressionStatement addModelStatement = new CodeExpressionStatement(
							new CodeMethodInvokeExpression(
								new CodeMethodReferenceExpression(new CodeThisReferenceExpression(), "AddDomainModel"),
								new CodeTypeOfExpression(modelType)));

						// Write out pre-initialization method invocations.
						languageProvider.GenerateCodeFromStatement(addModelStatement, transformCodeWriter, generatorOptions);
					}
				}
			}
		}

		/// <summary>
		/// True if the diagram data should be loaded; otherwise, false.
		/// </summary>
		protected virtual bool LoadDiagramData
		{
			// Defaults to model-only loading; a subclass returning true also enables diagram rules
			// and loads the companion ".diagram" file.
			get { return false; }
		}

		/// <summary>
		/// Generates post-initialization specific code for the directives supported by this directive processor.
		/// </summary>
		/// <param name="directiveName">The name of the directive for which post-initialization specific code is being generated.</param>
		/// <param name="codeBuffer">The code buffer where the code must be generated.</param>
		/// <param name="languageProvider">The CodeDomProvider used to generate code.</param>
		/// <param name="requiresArguments">The set of specified requires parameters.</param>
		/// <param name="providesArguments">The set of specified provides parameters.</param>
		protected override void GeneratePostInitializationCode(string directiveName, StringBuilder codeBuffer, CodeDomProvider languageProvider, IDictionary<string, string> requiresArguments, IDictionary<string, string> providesArguments)
		{
			if (String.Compare(directiveName, ElremexDomainModelLanguageDirectiveProcessorBase.supportedDirectiveName, StringComparison.OrdinalIgnoreCase) == 0)
			{
				string modelPath = requiresArguments[requiresFileParameter];
				// Output encoding follows the model file's encoding only when the file exists; a
				// missing or empty path leaves the host default in place.
				if (!String.IsNullOrEmpty(modelPath) && File.Exists(modelPath))
				{
					// The false argument leaves the template's own output directive free to
					// override this encoding.
					Host.SetOutputEncoding(EncodingHelper.GetEncoding(modelPath), false);
				}
				if (languageProvider != null)
				{
					// Initialize serialization result.
					CodeVariableDeclarationStatement serializationResultVarDeclaration = new CodeVariableDeclarationStatement(
						new CodeTypeReference(typeof(SerializationResult)),
						"serializationResult",
						new CodeObjectCreateExpression(new CodeTypeReference(typeof(SerializationResult))));

					CodeMethodInvokeExpression enableDiagramRulesExpression = null;
					CodeVariableDeclarationStatement diagramFileNameVarDeclaration = null;
					CodeAssignStatement diagramFileNameAssignment = null;
					CodeMethodInvokeExpression loadModelExpression;
					if (LoadDiagramData)
					{
						// Enable diagram rules.
						enableDiagramRulesExpression = new CodeMethodInvokeExpression(
							new CodeMethodReferenceExpression(new CodeTypeReferenceExpression("ElremexDomainModelLanguageDomainModel"), "EnableDiagramRules"),
							new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "Store"));

						// Compute the diagram file name.
						diagramFileNameVarDeclaration = new CodeVariableDeclarationStatement(new CodeTypeReference("System.String"), "diagramFileName");
						// Diagram file name is the model path plus ".diagram", so "C:\m\a.sdml"
						// becomes "C:\m\a.sdml.diagram".
						diagramFileNameAssignment = new CodeAssignStatement(
							new CodeVariableReferenceExpression("diagramFileName"),
							new CodeBinaryOperatorExpression(
								new CodePrimitiveExpression(requiresArguments[requiresFileParameter]),
								CodeBinaryOperatorType.Add,
								new CodePrimitiveExpression(".diagram")));

						// Load model and diagram.
						loadModelExpression = new CodeMethodInvokeExpression(
							new CodeMethodReferenceExpression(new CodeFieldReferenceExpression(new CodeTypeReferenceExpression(typeof(ElremexDomainModelLanguageSerializationHelper)), "Instance"), "LoadModelAndDiagram"),
							new CodeVariableReferenceExpression("serializationResult"),
							new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "Store"),
							new CodePrimitiveExpression(requiresArguments[requiresFileParameter]),
							new CodeVariableReferenceExpression("diagramFileName"),
							new CodePrimitiveExpression(null),
							new CodePrimitiveExpression(null));
					}
					else
					{
						// Load model and diagram.
						loadModelExpression = new CodeMethodInvokeExpression(
						new CodeMethodReferenceExpression(new CodeFieldReferenceExpression(new CodeTypeReferenceExpression(typeof(ElremexDomainModelLanguageSerializationHelper)), "Instance"), "LoadModel"),
						new CodeVariableReferenceExpression("serializationResult"),
						new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "Store"),
						new CodePrimitiveExpression(requiresArguments[requiresFileParameter]),
						new CodePrimitiveExpression(null),
						new CodePrimitiveExpression(null));
					}

					// Assign provided value.
					CodeAssignStatement assignProvidedValue = new CodeAssignStatement(
						new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), providesArguments["DomainModel"].ToLower(CultureInfo.InvariantCulture) + "Value"),
						loadModelExpression);

					// Create try statement.
					List<CodeStatement> tryStatements = new List<CodeStatement>();

					// Add statement for transaction begin.
					string transactionName = providesArguments["DomainModel"].ToLower(CultureInfo.InvariantCulture) + "Transaction";
					// The transaction variable is declared before the try block and starts as
					// null, so the finally block can test it even if BeginTransaction throws.
					CodeVariableDeclarationStatement transactionVarDeclaration = new CodeVariableDeclarationStatement(new CodeTypeReference(typeof(Transaction)), transactionName, new CodePrimitiveExpression(null));

					tryStatements.Add(serializationResultVarDeclaration);

					// The load runs inside a "Load" transaction opened with true, marking it as
					// serialization so store rules treat the changes as file loading rather than
					// user edits.
					tryStatements.Add(new CodeAssignStatement(
						new CodeVariableReferenceExpression(transactionName),
						new CodeMethodInvokeExpression(
							new CodePropertyReferenceExpression(
								new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "Store"),
								"TransactionManager"),
							"BeginTransaction",
							new CodePrimitiveExpression("Load"),
							new CodePrimitiveExpression(true))));

					// Add statement for load into transaction.
					tryStatements.Add(assignProvidedValue);

					// Add statement for check serialization result failed.
					tryStatements.Add(new CodeConditionStatement(
						new CodePropertyReferenceExpression(
							new CodeVariableReferenceExpression("serializationResult"),
							"Failed"),
						new CodeThrowExceptionStatement(
							new CodeObjectCreateExpression(
								new CodeTypeReference(typeof(SerializationException)),
								new CodeVariableReferenceExpression("serializationResult")))));

					// Add statement for commit.
					tryStatements.Add(new CodeExpressionStatement(
						new CodeMethodInvokeExpression(
							new CodeVariableReferenceExpression(transactionName),
							"Commit")));

					// Create finally statement.
					CodeStatement[] finallyStatements = new CodeStatement[]
					{
						// Add logic for transaction variable not null then dispose.
						new CodeConditionStatement(
							new CodeBinaryOperatorExpression(
								new CodeVariableReferenceExpression(transactionName),
								CodeBinaryOperatorType.IdentityInequality,
								new CodePrimitiveExpression(null)),
							new CodeExpressionStatement(
								new CodeMethodInvokeExpression(
									new CodeVariableReferenceExpression(transactionName),
									"Dispose")))
					};

					// No catch clauses: a failed load raises SerializationException from the
					// generated code before Commit, and finally disposes the uncommitted
					// transaction, rolling the load back.
					CodeTryCatchFinallyStatement tryCatchFinallyStatement = new CodeTryCatchFinallyStatement(
						tryStatements.ToArray(),
						new CodeCatchClause[] { },
						finallyStatements);

					string validationCategory = requiresArguments[requiresValidationParameter];
					CodeMethodInvokeExpression validateStoreStatement = null;
					// Validation runs only when a category is given, and after the try block, so
					// it always sees a committed store.
					if (!String.IsNullOrEmpty(validationCategory))
					{
						// Create validation statement.
						validateStoreStatement = new CodeMethodInvokeExpression(
							new CodeThisReferenceExpression(),
							"ValidateStore",
							new CodePrimitiveExpression(validationCategory),
							new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "Errors"));
					}

					// Write out post-initialization method invocations.
					CodeGeneratorOptions generatorOptions = new CodeGeneratorOptions();
					generatorOptions.BlankLinesBetweenMembers = true;
					generatorOptions.IndentString = "    ";
					generatorOptions.VerbatimOrder = true;
					generatorOptions.BracingStyle = "C";
					using (StringWriter transformCodeWriter = new StringWriter(codeBuffer, CultureInfo.InvariantCulture))
					{
						// Diagram rules must be enabled before the load transaction so they apply
						// while the diagram is read in.
						if (enableDiagramRulesExpression != null)
						{
							languageProvider.GenerateCodeFromStatement(new CodeExpressionStatement(enableDiagramRulesExpression), transformCodeWriter, generatorOptions);
						}
						if (diagramFileNameVarDeclaration != null)
						{
							languageProvider.GenerateCodeFromStatement(diagramFileNameVarDeclaration, transformCodeWriter, generatorOptions);
							languageProvider.GenerateCodeFromStatement(diagramFileNameAssignment, transformCodeWriter, generatorOptions);
						}
						languageProvider.GenerateCodeFromStatement(transactionVarDeclaration, transformCodeWriter, generatorOptions);
						languageProvider.GenerateCodeFromStatement(tryCatchFinallyStatement, transformCodeWriter, generatorOptions);
						if (validateStoreStatement != null)
						{
							// Write out post-initialization method invocations.
							languageProvider.GenerateCodeFromStatement(
								new CodeExpressionStatement(validateStoreStatement),
								transformCodeWriter,
								generatorOptions);
						}
					}
				}
			}
		}

		/// <summary>
		/// Post-processes the arguments of a directive.
		/// </summary>
		/// <param name="directiveName">The name of the directive whose set of arguments is being postprocessed.</param>
		/// <param name="requiresArguments">The set of specified requires parameters.</param>
		/// <param name="providesArguments">The set of specified provides parameters.</param>
		protected override void PostProcessArguments(string directiveName, IDictionary<string, string> requiresArguments, IDictionary<string, string> providesArguments)
		{
			if (String.Compare(directiveName, ElremexDomainModelLanguageDirectiveProcessorBase.supportedDirectiveName, StringComparison.OrdinalIgnoreCase) == 0)
			{
				// The file name is resolved against the host before any code generation, so later
				// steps and the embedded literals see a full path rather than one relative to the
				// template.
				requiresArguments[requiresFileParameter] = Host.ResolvePath(requiresArguments[requiresFileParameter]);
			}
		}

		/// <summary>
		/// Returns an array of strings containing all the namespaces that need to be imported while processing this template.
		/// </summary>
		/// <returns>Array of strings to be imported while processing this template.</returns>
		public override string[] GetImportsForProcessingRun()
		{
			// Base imports are kept and extended, so the namespaces the generated members use are
			// available to the compiled template.
			List<string> namespaces = new List<string>(base.GetImportsForProcessingRun() ?? new string[0]);
			namespaces.Add("Microsoft.VisualStudio.Modeling");
			namespaces.Add("System.CodeDom.Compiler");
			namespaces.Add("Elremex.Sdml");
			return namespaces.ToArray();
		}

		/// <summary>
		/// Returns an array of strings containing all the assembly names that need to be referenced while processing this template.
		/// </summary>
		/// <returns>Array of strings to be referenced while processing this template.</returns>
		public override string[] GetReferencesForProcessingRun()
		{
			List<string> assemblies = new List<string>(base.GetReferencesForProcessingRun() ?? new string[0]);
			// This processor's assembly, the diagrams assembly and the modeling store assembly are
			// referenced so the generated code can name DomainModel, the serialization helper and
			// the added domain models.
			assemblies.Add(this.GetType().Assembly.Location);
			assemblies.Add(typeof(Microsoft.VisualStudio.Modeling.Diagrams.Diagram).Assembly.Location);
			assemblies.Add(typeof(Microsoft.VisualStudio.Modeling.Store).Assembly.Location);
			return assemblies.ToArray();
		}

		#endregion
	}
}
