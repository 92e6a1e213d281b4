/*
 * A property category whose display text is looked up by name in this assembly's resource table
 * when the category is localized.
 */
using System;
using System.ComponentModel;
using System.Resources;

namespace Elremex.DataActivities
{
    /// <summary>
    /// A property category whose text comes from this assembly's resources.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class SRCategoryAttribute : CategoryAttribute
    {
        /// <summary>
        /// One manager, shared by every instance and created once; a name missing from the
        /// resources gives null, which leaves the category text as given.
        /// </summary>
        private static ResourceManager _Resources = new ResourceManager("Elremex.DataActivities.SR", typeof(SRCategoryAttribute).Assembly);

        public SRCategoryAttribute(string category)
            : base(category)
        {
        }

        protected override string GetLocalizedString(string value)
        {
            return _Resources.GetString(value);
        }
    }
}
