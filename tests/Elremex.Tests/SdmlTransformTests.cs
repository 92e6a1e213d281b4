/*
 * Runs the SdmlTransform program on a sample template and checks two paths. When the template
 * reads the Orders model, the output lists its entities. When the template names a model file that
 * does not exist, the errors name that file.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using Xunit;

namespace Elremex.Tests
{
    [Collection("Sdml")]
    public class SdmlTransformTests
    {
        [Fact]
        public void ATemplateWithTheDirectiveReadsTheModel()
        {
            string output;
            CompilerErrorCollection errors = SdmlTransform.Program.Transform(OrdersModel.SampleFile("Entities.tt"), out output);
            Assert.False(errors.HasErrors, string.Join("\n", errors));
            Assert.StartsWith("Entities of Orders", output);
            // Carriage returns are removed so the newline-only expectation matches whatever line
            // endings the transform writes.
            Assert.Contains("Order\n    Number int\n    Total float", output.Replace("\r", ""));
        }

        [Fact]
        public void ATemplateNamingAMissingModelReportsAnError()
        {
            // The test edits a temporary copy so the shared sample stays unchanged, and the
            // finally block deletes the copy even if an assertion fails.
            string template = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".tt");
            File.WriteAllText(template, File.ReadAllText(OrdersModel.SampleFile("Entities.tt")).Replace("Orders.sdml", "Missing.sdml"));
            try
            {
                string output;
                CompilerErrorCollection errors = SdmlTransform.Program.Transform(template, out output);
                Assert.True(errors.HasErrors);
                Assert.Contains("Missing.sdml", errors[0].ErrorText);
            }
            finally
            {
                File.Delete(template);
            }
        }
    }
}
