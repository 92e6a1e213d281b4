/*
 * Checks that scanning the GuidanceInstaller assembly finds exactly one installer, of that type,
 * and that running it leaves its Context set. It also checks that the assembly holding IRule
 * yields no installers.
 */
using Elremex.Installer;
using InstallerSample;
using Xunit;

namespace Elremex.Tests
{
    public class InstallerTests
    {
        [Fact]
        public void GuidanceInstallerIsFoundAndRunAsSetupRunsIt()
        {
            System.Configuration.Install.Installer installer = Assert.Single(Program.FindInstallers(typeof(GuidanceInstaller).Assembly));
            Assert.IsType<GuidanceInstaller>(installer);
            Program.Run(installer);
            Assert.NotNull(installer.Context);
        }

        [Fact]
        public void AnAssemblyWithoutInstallersGivesNone()
        {
            Assert.Empty(Program.FindInstallers(typeof(Elremex.DataRules.IRule).Assembly));
        }
    }
}
