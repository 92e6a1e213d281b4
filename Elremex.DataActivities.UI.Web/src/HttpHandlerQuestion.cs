/*
 * Binds an activity question to the HTTP handler serving a given path. Initialization redirects to
 * that path when the request is for another page and then takes the current handler. The generic
 * subclass copies the controller's stored data into the handler and reads the answer back from it.
 * Unlike ControlQuestion, Ask reports the question as answered at once.
 */
using System.Web;

namespace Elremex.DataActivities.UI.Web
{
    public class HttpHandlerQuestion
        : Question
    {
        private IHttpHandler _Handler;
        private string _Path;

        public HttpHandlerQuestion(string path)
        {
            _Path = path;
        }

        public HttpHandlerQuestion(IHttpHandler handler)
        {
            _Handler = handler;
            _Path = HttpContext.Current.Request.Path;
        }

        protected override void OnInitialized(QuestionEventArgs e)
        {
            // Redirect with one argument ends the response, so the handler is taken only in a
            // request whose physical path matches.
            if (HttpContext.Current.Server.MapPath(
                HttpContext.Current.Request.Path) != HttpContext.Current.Server.MapPath(_Path))
            {
                HttpContext.Current.Response.Redirect(_Path);
            }

            if (_Handler != HttpContext.Current.Handler)
            {
                // The handler of the request on the target path is used: a handler kept from an
                // earlier request would answer with that request's values.
                _Handler = HttpContext.Current.Handler;
            }

            base.OnInitialized(e);
        }

        /// <summary>
        /// No input is awaited: the result is QuestionAnswered whatever the controller holds.
        /// </summary>
        public override ActivityStateResult Ask(IActivityController controller)
        {
            return ActivityStateResult.QuestionAnswered;
        }

        protected IHttpHandler Handler
        {
            get { return this._Handler; }
        }
    }

    public class HttpHandlerQuestion<TAnswer>
        :
        HttpHandlerQuestion
    {
        public HttpHandlerQuestion(string path)
            : base(path)
        {
        }

        public HttpHandlerQuestion(IHttpHandler handler)
            : base(handler)
        {
        }

        protected override void OnInitialized(QuestionEventArgs e)
        {
            // The base call runs first so that Handler is the current request's handler before
            // data is copied into it.
            base.OnInitialized(e);

            IDataBag<TAnswer> handler = this.Handler as IDataBag<TAnswer>;
            IDataBag<TAnswer> data =
                e.Controller.CurrentState.Data as IDataBag<TAnswer>;
            if (handler != null && data != null)
            {
                handler.Data = data.Data;
            }
        }

        /// <summary>
        /// Raises the <see cref="Question.Answering"/> event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnAnswering(AnswerEventArgs e)
        {
            base.OnAnswering(e);

            // The answer is read from the handler only when it implements
            // IAnswerContainer<TAnswer>; otherwise e is left as the base set it.
            if (this.Handler is IAnswerContainer<TAnswer>)
            {
                e.Answer = (this.Handler as IAnswerContainer<TAnswer>).Answer;

                if (e.Data is IDataBag<TAnswer>)
                {
                    ((IDataBag<TAnswer>)e.Data).Data =
                        (this.Handler as IAnswerContainer<TAnswer>).Answer;
                }
            }
        }
    }
}
