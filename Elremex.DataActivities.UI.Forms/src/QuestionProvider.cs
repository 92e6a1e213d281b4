using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Elremex.DataActivities.UI.Forms
{
    /// <summary>
    /// Componente que identifica los controles que responden a una pregunta y el nombre de la pregunta.
    /// </summary>
    [ProvideProperty("QuestionName", typeof(Control))]
    [ToolboxItemFilter("System.Windows.Forms")]
    public class QuestionProvider : Component, IExtenderProvider
    {
        private class Properties
        {
            public string QuestionName;
        }

        /// <summary>
        /// Static and shared by every QuestionProvider. A name set on the form's instance is
        /// visible to ControlQuestion.Name, which creates its own instance.
        /// </summary>
        private static Dictionary<Control, Properties> _Properties = new Dictionary<Control, Properties>();

        /// <summary>
        /// Inicializa una nueva instancia.
        /// </summary>
        public QuestionProvider()
        {
        }
        /// <summary>
        /// Inicializa una nueva instancia.
        /// </summary>
        /// <param name="container">Contenedor</param>
        public QuestionProvider(IContainer container)
        {
            container.Add(this);
        }
        /// <summary>
        /// Indica si puede extender las propiedades.
        /// </summary>
        /// <param name="extendee">Objeto a extender</param>
        /// <returns>verdadero si lo puede extender</returns>
        public bool CanExtend(object extendee)
        {
            Control control = extendee as Control;

            // Same rule as AnswerController: validating controls only, never a form.
            return (control != null && control.CausesValidation && !(extendee is Form));
        }
        /// <summary>
        /// Obtiene el nombre de la pregunta que responde un control.
        /// </summary>
        /// <param name="c">Control que responde a la pregunta.</param>
        /// <returns>Nombre de la pregunta.</returns>
        [DefaultValue(null), SRCategoryAttribute("Category_Activity")]
        public string GetQuestionName(Control c)
        {
            // Null when no name was assigned, and the read still creates an entry.
            return (this.GetProperties(c).QuestionName);
        }
        /// <summary>
        /// Permite asignar el nombre de la pregunta aun control que responde a una pregunta.
        /// </summary>
        /// <param name="c">Control que responde a la pregunta.</param>
        /// <param name="value">Nombre de la pregunta.</param>
        public void SetQuestionName(Control c, string value)
        {
            this.GetProperties(c).QuestionName = value;
        }

        private Properties GetProperties(Control c)
        {
            Properties properties = null;

            // Entries are created lazily, so a null control throws ArgumentNullException.
            // Disposing the control removes its entry.
            if (!_Properties.TryGetValue(c, out properties))
            {
                properties = new Properties();
                _Properties.Add(c, properties);
                c.Disposed += (sender, e) => _Properties.Remove(c);
            }
            return (properties);
        }
    }
}
