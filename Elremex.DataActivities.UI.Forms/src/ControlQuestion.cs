using System;
using System.ComponentModel;
using System.Windows.Forms;
using Elremex.DataRules;

namespace Elremex.DataActivities.UI.Forms
{
    /// <summary>
    /// Clase base para implementar preguntas que utilicen un control de la interfáz de usuario como interacción.
    /// </summary>
    public class ControlQuestion : Question
    {
        /// <summary>
        /// Each handler is kept so ReleaseControl can detach the same delegate instance. Detaching
        /// a new lambda would leave the original attached.
        /// </summary>
        private EventHandler		        _CancelEvent;
		private EventHandler		        _EndEvent;
		private EventHandler		        _NextEvent;
		private EventHandler		        _PreviousEvent;
        private CancelEventHandler          _ValidatingEvent;
		/// <summary>
		/// Set once the handlers are detached, so a second call does nothing. The two calls come
		/// from OnTerminated and from the control's Disposed event. Ask clears it, since it attaches
		/// the handlers again.
		/// </summary>
		private bool				        _IsReleased;
        private Control                     _Control;

        /// <summary>
        /// Inicializa una nueva instancia.
        /// </summary>
        /// <param name="control">Control de interfáz de usario</param>
        public ControlQuestion(Control control)
		{
			_Control	= control;
        }

		/// <summary>
		///		Invoca a la actividad.
		/// </summary>
		/// <param name="controller">Controlador de actividad</param>
		/// <returns>Estado resultado de la ejecución.</returns>
		public override ActivityStateResult Ask(IActivityController controller)
		{
            // A fresh AnswerController finds the buttons the designer assigned on the form,
            // because its per-control values live in a static store shared by all instances.
            AnswerController        answerController;

            //  Obtiene el controlador de respuesta
            answerController 		= new AnswerController();

            //  Los manejadores que se asignan ahora se liberan al terminar
            _IsReleased             = false;

            //  Obtiene el control de cancelacion
            Control cancelControl =  answerController.GetCancelControl(_Control);

            //  Si hay control se inicializa cancel
            if (cancelControl != null)
            {
                // Cancel and previous move on without validating the input.
                _CancelEvent = (c, e) =>
                {
                    controller.Execute(ActivityStateResult.Cancel);
                };
                cancelControl.Click	+= _CancelEvent;
            }

            //  Obtiene el control de fin
            Control endControl =  answerController.GetEndControl(_Control);

            //  Si hay control se inicializa end
            if (endControl != null)
            {
                // End and next move on only when the current state validates. The state must
                // implement IValidatable or the cast throws InvalidCastException.
                _EndEvent = (c, e) =>
                {
                    // Valida los datos
                    if (((IValidatable)(controller.CurrentState)).Validate())
                    {
                        controller.Execute(ActivityStateResult.End);
                    }
                };
                endControl.Click	+= _EndEvent;
            }

            //  Obtiene el control next
            Control nextControl =  answerController.GetNextControl(_Control);

            //  Si hay control se inicializa next
            if (nextControl != null)
            {
                _NextEvent = (c, e) =>
                {
                    // Valida los datos
                    if (((IValidatable)(controller.CurrentState)).Validate())
                    {
                        controller.Execute(ActivityStateResult.Next);
                    }
                };
                nextControl.Click	+= _NextEvent;
            }

            //  Obtiene el control previous
            Control previousControl =  answerController.GetPreviousControl(_Control);

            //  Si hay control se inicializa previous
            if (previousControl != null)
            {
                _PreviousEvent = (c, e) =>
                {
                    controller.Execute(ActivityStateResult.Previous);
                };
                previousControl.Click	+= _PreviousEvent;
            }

            // Validation is skipped when focus has gone to the cancel or previous button, so those
            // buttons stay usable with invalid input. The |= keeps a cancel already set by another
            // handler.
            _ValidatingEvent = (sender, e) =>
            {
                    //  Comprueba que no sea el cancelar.
                    Control activeControl = _Control.FindForm().ActiveControl;

                    // The control must sit on a form, since FindForm returns null otherwise.
                    if (!ReferenceEquals(activeControl, cancelControl) &&
                        !ReferenceEquals(activeControl, previousControl))
                    {
                        e.Cancel |= !((IValidatable)(controller.CurrentState)).Validate();
                    }
                };

            // After Ask returns Pending these handlers stay attached, and a button click later
            // calls controller.Execute. They are detached on termination or when the control is
            // disposed.
            _Control.Validating	+= _ValidatingEvent;

			//  Libera el finalizado
			_Control.Disposed	+= (c,e)=>this.ReleaseControl();
			
			//  Termina
			return(ActivityStateResult.Pending);
		}

		/// <summary>
		///		Ejecuta el evento terminado.
		/// </summary>
		/// <param name="e">Argumento del evento</param>
		protected override void OnTerminated(QuestionEventArgs e)
		{
			//  Libera el control
			this.ReleaseControl();
			
			//  Invoca al método base
			base.OnTerminated(e);
		}

		/// <summary>
		///		Libera los manejadores de control.
		/// </summary>
		private void ReleaseControl()
		{
			//	Si no ha sido liberado
			if (!_IsReleased)
			{
                // The buttons are looked up again from the shared store. A handler is detached
                // only if both its button and its stored delegate exist.
                AnswerController answerController = new AnswerController();

                //  Obtiene el control de cancelacion
                Control cancelControl = answerController.GetCancelControl(_Control);

                //  Libera el cancel si hay
                if (cancelControl != null && _CancelEvent != null)
                {
                    cancelControl.Click -= _CancelEvent;
                }

                //  Obtiene el control de fin
                Control endControl = answerController.GetEndControl(_Control);

                //  Libera el end si hay
                if (endControl != null && _EndEvent != null)
                {
                    endControl.Click -= _EndEvent;
                }

                //  Obtiene el control de next
                Control nextControl = answerController.GetNextControl(_Control);

                // Libera el next si hay
                if (nextControl != null && _NextEvent != null)
                {
                    nextControl.Click -= _NextEvent;
                }

                //  Obtiene el control de previous
                Control previousControl = answerController.GetPreviousControl(_Control);

                // Libera el previous si hay
                if (previousControl != null && _PreviousEvent != null)
                {
                    previousControl.Click -= _PreviousEvent;
                }

                //  Libera el control
                _Control.Validating -= _ValidatingEvent;

				//  Indica que ya está liberado
				_IsReleased = true;
			}
		}

        /// <summary>
        /// Nombre de la pregunta
        /// </summary>
        public string Name
        {
            get
            {
                QuestionProvider questionProvider = new QuestionProvider();

                // Returns null when no question name was assigned. A new QuestionProvider sees the
                // designer's names because its store is static.
                return(questionProvider.GetQuestionName(this.Control));
            }
        }

        /// <summary>
        /// Control que implementá la pregunta
        /// </summary>
        protected Control Control
        {
            get
            {
                return(_Control);
            }
        }
	}

    /// <summary>
    /// Clase base para preguntas que utilizan un control de la interfáz de usuario como interacción y
    /// generan una respuesta
    /// </summary>
    /// <typeparam name="TAnswer">Tipo de dato de la respuesta</typeparam>
    public class ControlQuestion<TAnswer> : ControlQuestion
    {
        /// <summary>
        /// Inicializa una nueva instancia
        /// </summary>
        /// <param name="control">Control de interface de usuario.</param>
        public ControlQuestion(Control control)
            : base(control)
        {
        }

        /// <summary>
        /// Evento cuando se inicializa el activity
        /// </summary>
        /// <param name="e">ActivityEventArgs</param>
        protected override void OnInitialized(QuestionEventArgs e)
        {
            base.OnInitialized(e);

            // Initial data is copied into the control only when both the control and the state
            // data are IDataBag of the same TAnswer. Otherwise the control keeps its own value.
            IDataBag<TAnswer> control = this.Control as IDataBag<TAnswer>;
            IDataBag<TAnswer> data    = e.Controller.CurrentState.Data as IDataBag<TAnswer>;

            if (control!= null && data != null)
            {
                control.Data = data.Data;
            }
        }

        /// <summary>
        /// Evento que se ejecuta al responder la pregunta
        /// </summary>
        /// <param name="e">Argumento del evento</param>
        protected override void OnAnswering(AnswerEventArgs e)
        {
            base.OnAnswering(e);

            // Without an IAnswerContainer control, e.Answer is left unchanged here. When e.Data is
            // a data bag of the same type, the answer is also written back into it.
            IAnswerContainer<TAnswer> control = this.Control as IAnswerContainer<TAnswer>;
            IDataBag<TAnswer>         data    = e.Data as IDataBag<TAnswer>;

            if (control!= null)
            {
                // Asigna la respuesta
                e.Answer = control.Answer;

                if (data != null)
                {
                    data.Data = control.Answer;
                }
            }
        }
    }
}
