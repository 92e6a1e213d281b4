/*
 * Runs one text template from the command line and prints what it produces. Main checks that it
 * got a single argument, calls Transform, writes the produced text to standard output and each
 * error to standard error, and exits with 1 when any entry is an error rather than a warning.
 * Transform parses the template with a TemplateGenerator that has the Sdml directive processor
 * registered, generates a class named Transformation, compiles it in memory against the assemblies
 * the template names, then creates, initializes and runs it. Generation or compilation errors are
 * returned at once and leave the text empty, and an exception while running becomes a single
 * error.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.IO;
using Elremex.Sdml;
using Microsoft.CSharp;
using Microsoft.VisualStudio.TextTemplating;
using Mono.TextTemplating;

namespace SdmlTransform
{
    /// <summary>
    /// Does the template host's part: the template generator, with the Sdml directive processor
    /// registered under its name, turns the template into a transformation class, which the
    /// framework's C# compiler compiles; it runs, and its text is printed.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("usage: SdmlTransform <template.tt>");
                return 1;
            }

            string output;
            CompilerErrorCollection errors = Transform(args[0], out output);
            Console.Write(output);
            foreach (CompilerError error in errors)
            {
                Console.Error.WriteLine(error);
            }
            // HasErrors ignores warnings, so a template that only produced warnings still exits
            // with 0.
            return errors.HasErrors ? 1 : 0;
        }

        /// <summary>
        /// The text of the template, and what went wrong on the way.
        /// </summary>
        public static CompilerErrorCollection Transform(string templateFile, out string output)
        {
            // An out parameter must be set before any return, so the early returns after
            // generation or compilation errors hand back this empty text.
            output = string.Empty;
            TemplateGenerator generator = new TemplateGenerator();
            // The processor is registered under the name a template's directive uses, together
            // with the class's full name and the assembly file it is loaded from.
            generator.AddDirectiveProcessor(ElremexDomainModelLanguageDirectiveProcessorBase.ElremexDomainModelLanguageDirectiveProcessorName,
                typeof(ElremexDomainModelLanguageDirectiveProcessor).FullName, typeof(ElremexDomainModelLanguageDirectiveProcessor).Assembly.Location);

            templateFile = Path.GetFullPath(templateFile);
            string content = File.ReadAllText(templateFile);
            ParsedTemplate template = generator.ParseTemplate(templateFile, content);
            TemplateSettings settings = TemplatingEngine.GetSettings(generator, template);
            // The name and namespace must be set before the compile unit is generated, because
            // settings.GetFullName() gives them back when the compiled type is looked up.
            settings.Name = "Transformation";
            settings.Namespace = "SdmlTransform.Generated";
            CodeCompileUnit unit = TemplatingEngine.GenerateCompileUnit(generator, content, template, settings);
            if (generator.Errors.HasErrors) return generator.Errors;

            // The transformation class is compiled with the framework's own C# compiler.
            CompilerParameters parameters = new CompilerParameters { GenerateInMemory = true };
            // The compiled class is cast to TextTransformation, so the assembly that defines it
            // has to be referenced.
            parameters.ReferencedAssemblies.Add(typeof(TextTransformation).Assembly.Location);
            parameters.ReferencedAssemblies.Add("System.dll");
            parameters.ReferencedAssemblies.Add("System.Core.dll");
            foreach (string reference in settings.Assemblies)
            {
                // The host turns each name from the template's assembly directives into a path,
                // and a path already in the list is not added a second time.
                string path = ((ITextTemplatingEngineHost)generator).ResolveAssemblyReference(reference);
                if (!parameters.ReferencedAssemblies.Contains(path)) parameters.ReferencedAssemblies.Add(path);
            }
            CompilerResults compiled = new CSharpCodeProvider().CompileAssemblyFromDom(parameters, unit);
            if (compiled.Errors.HasErrors) return compiled.Errors;

            CompilerErrorCollection errors = new CompilerErrorCollection();
            using (TextTransformation transformation = (TextTransformation)Activator.CreateInstance(compiled.CompiledAssembly.GetType(settings.GetFullName())))
            {
                try
                {
                    transformation.Initialize();
                    output = transformation.TransformText();
                }
                catch (Exception e)
                {
                    errors.Add(new CompilerError(templateFile, 0, 0, string.Empty, e.GetBaseException().Message));
                }
            }
            return errors;
        }
    }
}
