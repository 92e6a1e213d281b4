using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Elremex.DataActivities.UI.Forms
{
    /// <summary>
    /// Componente que selecciona los controles para asignar las diferentes acción de las preguntas
    /// </summary>
    [ProvideProperty("CancelControl", typeof(Control))]
    [ProvideProperty("PreviousControl", typeof(Control))]
    [ProvideProperty("EndControl", typeof(Control))]
    [ProvideProperty("NextControl", typeof(Control))]
    [ToolboxItemFilter("System.Windows.Forms")]
    public class AnswerController : Component, IExtenderProvider
    {
        /// <summary>
        /// Button assignments for one question control. A field left null means that button is not
        /// wired.
        /// </summary>
        private class Properties
        {
            public Control CancelControl;
            public Control PreviousControl;
            public Control EndControl;
            public Control NextControl;
        }

        /// <summary>
        /// Static, so every AnswerController shares the values set on the form's instance,
        /// including those created with new in ControlQuestion. Entries are keyed by control
        /// reference.
        /// </summary>
        private static Dictionary<Control, Properties> _Properties = new Dictionary<Control, Properties>();

        /// <summary>
        /// Inicializa una nueva instancia
        /// </summary>
        public AnswerController()
        {
        }

        /// <summary>
        /// Inicializa una nueva instancia
        /// </summary>
        /// <param name="container">Contenedor</param>
        public AnswerController(IContainer container)
        {
            // Joining the container disposes this component along with the form.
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

            // Only controls that take part in validation get the button properties, and never the
            // form itself.
            return (control != null && control.CausesValidation && !(extendee is Form));
        }

        /// <summary>
        /// Obtiene el control de cancelación
        /// </summary>
        /// <param name="c">Control que responde a la pregunta.</param>
        /// <returns>Control de cancelación, o NULL si no existe.</returns>
        [DefaultValue(null), SRCategoryAttribute("Category_Activity")]
        public Control GetCancelControl(Control c)
        {
            // DefaultValue(null) lets the designer skip serializing unassigned buttons. Reading
            // also creates an empty entry for the control.
            return (this.GetProperties(c).CancelControl);
        }

        /// <summary>
        /// Permite asignar un control de cancelación a un control que responde a una pregunta.
        /// </summary>
        /// <param name="c">Control que responde a la pregunta.</param>
        /// <param name="value">Control de cancelación.</param>
        public void SetCancelControl(Control c, Control value)
        {
            this.GetProperties(c).CancelControl = value;
        }

        /// <summary>
        /// Obtiene el control de fin.
        /// </summary>
        /// <param name="c">Control que responde a la pregunta.</param>
        /// <returns>Control de fin, o NULL si no existe.</returns>
        [DefaultValue(null), SRCategoryAttribute("Category_Activity")]
        public Control GetEndControl(Control c)
        {
            return (this.GetProperties(c).EndControl);
        }

        /// <summary>
        /// Permite asignar un control de fin, a un control que responde a una pregunta.
        /// </summary>
        /// <param name="c">Control que responde a la pregunta.</param>
        /// <param name="value">Control de fin</param>
        public void SetEndControl(Control c, Control value)
        {
            this.GetProperties(c).EndControl = value;
        }

        /// <summary>
        /// Obtiene el control de siguiente.
        /// </summary>
        /// <param name="c">Control que responde a la pregunta.</param>
        /// <returns>Control de siguiente, o NULL si no existe.</returns>
        [DefaultValue(null), SRCategoryAttribute("Category_Activity")]
        public Control GetNextControl(Control c)
        {
            return (this.GetProperties(c).NextControl);
        }

        /// <summary>
        /// Permite asignar un control de siguiente a un control que responde a una pregunta
        /// </summary>
        /// <param name="c">Control que responde a la pregunta.</param>
        /// <param name="value">Control de siguiente.</param>
        public void SetNextControl(Control c, Control value)
        {
            this.GetProperties(c).NextControl = value;
        }

        /// <summary>
        /// Obtiene el control de previo.
        /// </summary>
        /// <param name="c">Control que responde a la pregunta.</param>
        /// <returns>Control de previo, o NULL si no existe.</returns>
        [DefaultValue(null), SRCategoryAttribute("Category_Activity")]
        public Control GetPreviousControl(Control c)
        {
            return (this.GetProperties(c).PreviousControl);
        }

        /// <summary>
        /// Permite asignar un control de previo a un control que responde a una pregunta.
        /// </summary>
        /// <param name="c">Control que responde a la pregunta.</param>
        /// <param name="value">Control de previo.</param>
        public void SetPreviousControl(Control c, Control value)
        {
            this.GetProperties(c).PreviousControl = value;
        }

        private Properties GetProperties(Control c)
        {
            Properties properties = null;

            // Entries are created on first read or write, so a null control throws
            // ArgumentNullException here.
            if (!_Properties.TryGetValue(c, out properties))
            {
                properties			= new Properties();
                // A control that is being disposed gets no entry: its Disposed event, which
                // removes the entry, has already come, as when ControlQuestion releases it.
                if (!c.IsDisposed && !c.Disposing)
                {
                    _Properties.Add(c, properties);
                    // Attached only when the entry is created. Removing the entry on dispose keeps
                    // disposed controls out of the static store.
                    c.Disposed += (sender, e) => _Properties.Remove(c);
                }
            }
            return (properties);
        }
    }
}
