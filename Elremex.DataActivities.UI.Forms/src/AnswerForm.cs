using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Elremex.DataActivities.UI.Forms
{
    /// <summary>
    ///		Formulario
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ToolboxItem(false)]
    [DesignTimeVisible(false)]
    [DefaultEvent("Load")]
    [InitializationEvent("Load")]
    public class AnswerForm : Form
    {
        private IActivityController	_ActivityController;
        private IContainer          components;
        private AnswerController    _AnswerController;
        private QuestionProvider    _QuestionProvider;

        /// <summary>
        ///		Inicializa una nueva instancia.
        /// </summary>
        public AnswerForm()
        {
            //  Inicializa el formulario
            this.InitializeComponent();
        }

        /// <summary>
        /// Hidden from the property grid, so it is assigned in code rather than by the designer.
        /// </summary>
        [Browsable(false)]
        public IActivityController ActivityController
        {
            get
            {
                return(_ActivityController);
            }
            set
            {
                _ActivityController = value;
            }
        }
        /// <summary>
        /// Both components are created in InitializeComponent and added to components, so they are
        /// disposed together with the form.
        /// </summary>
        protected AnswerController AnswerController
        {
            get
            {
                return(_AnswerController);
            }
        }
        /// <summary>
        /// Lets derived forms set question names in code. The names live in a store shared with
        /// every other QuestionProvider.
        /// </summary>
        protected QuestionProvider QuestionProvider
        {
            get
            {
                return(_QuestionProvider);
            }
        }

        /// <summary>
		///		Manteja el evento inicialización
		/// </summary>
		/// <param name="e">Argumento del evento</param>
		protected override void OnShown(EventArgs e)
		{
			//  Invoca al método base
			base.OnShown(e);

			//  Si no está en diseño
			if (!this.DesignMode)
			{
                // Runs only at run time, once the form is first shown. ActivityController must be
                // assigned before Show, or this call throws NullReferenceException.
                _ActivityController.Execute();
			}
		}

        /// <summary> 
        ///  Limpiar los recursos que se estén utilizando.
        /// </summary>
        /// <param name="disposing">
        ///  true si los recursos administrados se deben eliminar; false en caso contrario, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de Windows Forms
        
        /// <summary> 
        ///  Método necesario para admitir el Diseñador. No se puede modificar
        ///  el contenido del método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            _AnswerController = new Elremex.DataActivities.UI.Forms.AnswerController(components);
            _QuestionProvider = new Elremex.DataActivities.UI.Forms.QuestionProvider(components);
            this.SuspendLayout();
            // 
            // AnswerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.Name = "AnswerForm";
            this.Text = "AnswerForm";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
