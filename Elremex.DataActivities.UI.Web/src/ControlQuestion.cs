/*
 * Binds an activity question to a server control on a given page. On initialization it redirects
 * the browser to that page if the request is for another one, then finds the control by ID in the
 * current page handler. The generic subclass then copies the controller's stored data into the
 * control and, when answered, reads the answer back from it. Ask reports the state as suspended.
 */
using System.Web;
using System.Web.UI;

namespace Elremex.DataActivities.UI.Web
{
    public class ControlQuestion : Question
    {
        private Control _Control;
        private string _ControlId;
        private string _Path;

        public ControlQuestion(string path, string controlId)
        {
            _ControlId = controlId;
            _Path = path;
        }

        public ControlQuestion(Control control)
        {
            _Control = control;
            _ControlId = control.ID;
            _Path = HttpContext.Current.Request.Path;
        }

        /// <summary>
        /// Raises the <see cref="Question.Initialized"/> event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInitialized(QuestionEventArgs e)
        {
            // Paths are compared as physical files, and Response.Redirect with one argument ends
            // the response, so the steps below run only in a request for the question's own page.
            if (HttpContext.Current.Server.MapPath(
                HttpContext.Current.Request.Path) != HttpContext.Current.Server.MapPath(_Path))
            {
                HttpContext.Current.Response.Redirect(_Path);
            }

            if (_Control == null || _Control.Page != HttpContext.Current.Handler)
            {
                // The path-and-ID constructor leaves the control unset, and a control kept from an
                // earlier request belongs to that request's page. It is then searched for in the
                // page that handles this request, and stays null if no control has that ID.
                _Control = FindControlRecursive(
                    (Control)HttpContext.Current.Handler, _ControlId);
            }

            base.OnInitialized(e);
        }

        private static Control FindControlRecursive(Control root,
            string controlId)
        {
            // The search is depth first: the root itself, then FindControl within the root's
            // naming scope, then each direct child that is a naming container, whose own scope
            // FindControl does not enter. For example, a text box with ID Name inside a user
            // control Form1 is missed by the page's FindControl and found by recursing into Form1.
            if (root.ID == controlId)
            {
                return root;
            }

            Control found = root.FindControl(controlId);
            if (found != null)
            {
                return found;
            }

            foreach (Control child in root.Controls)
            {
                if (child is INamingContainer)
                {
                    found = FindControlRecursive(child, controlId);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }

            return null;
        }

        public override ActivityStateResult Ask(IActivityController
            controller)
        {
            return ActivityStateResult.Suspended;
        }

        protected Control Control
        {
            get { return this._Control; }
        }
    }

    public class ControlQuestion<TAnswer>
        :
        ControlQuestion
    {
        public ControlQuestion(string path, string controlId)
            : base(path, controlId)
        {
        }

        public ControlQuestion(Control control)
            : base(control)
        {
        }

        protected override void OnInitialized(QuestionEventArgs e)
        {
            // The base call runs first so that Control is resolved for this page before data is
            // copied; if either side is not an IDataBag<TAnswer>, nothing is copied.
            base.OnInitialized(e);

            IDataBag<TAnswer> control = this.Control as IDataBag<TAnswer>;
            IDataBag<TAnswer> data =
                e.Controller.CurrentState.Data as IDataBag<TAnswer>;
            if (control != null && data != null)
            {
                control.Data = data.Data;
            }
        }

        /// <summary>
        /// Raises the <see cref="Question.Answering"/> event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnAnswering(AnswerEventArgs e)
        {
            base.OnAnswering(e);

            // The answer is read from the control and written both to the event's answer and, when
            // the event's data is an IDataBag<TAnswer>, to that bag.
            if (this.Control is IAnswerContainer<TAnswer>)
            {
                e.Answer = (this.Control as IAnswerContainer<TAnswer>).Answer;

                if (e.Data is IDataBag<TAnswer>)
                {
                    ((IDataBag<TAnswer>)e.Data).Data =
                        (this.Control as IAnswerContainer<TAnswer>).Answer;
                }
            }
        }
    }
}
