// Stand-in for the Recipe Framework's ManifestInstaller: a plain installer that setup finds and
// runs. Registering the guidance package with the development environment is the host's work,
// which this machine lacks, so Install and Uninstall do only what Installer itself does.
using System.ComponentModel;
using System.Configuration.Install;

namespace Microsoft.Practices.RecipeFramework
{
    [RunInstaller(true)]
    public class ManifestInstaller : Installer
    {
    }
}
