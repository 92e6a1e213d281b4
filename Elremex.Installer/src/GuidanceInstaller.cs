/*
 * Exposes the Recipe Framework manifest installer unchanged, hidden from designer toolboxes.
 */
using System.ComponentModel;
using Microsoft.Practices.RecipeFramework;


namespace Elremex.Installer {
    [ToolboxItem(false)]
    public class GuidanceInstaller : ManifestInstaller {
        public GuidanceInstaller() { }
    }
}
