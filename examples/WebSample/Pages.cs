using System;
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elremex.DataActivities;
using Elremex.DataActivities.UI.Web;
using Elremex.DataActivities.UI.Web.WebControls;
using Elremex.DataRules;

namespace WebSample
{
    /// <summary>
    /// A text box that answers a question with its text.
    /// </summary>
    public class AnswerTextBox : TextBox, IDataBag<string>, IAnswerContainer<string>
    {
        public string Data
        {
            get { return Text; }
            set { Text = value; }
        }

        public string Answer
        {
            get { return Text; }
        }
    }

    /// <summary>
    /// The data a question's answer is kept in, so that going back shows it again.
    /// </summary>
    public class AnswerBag : IDataBag<string>
    {
        public string Data { get; set; }
    }

    /// <summary>
    /// Refuses an empty answer.
    /// </summary>
    public class NotEmptyRule : IRule
    {
        public string PropertyName { get { return "Answer"; } }
        public string Description { get { return "An answer is needed."; } }
        public RuleValidationMode ValidationMode { get { return RuleValidationMode.Always; } }

        public bool Validate(object target)
        {
            return !string.IsNullOrEmpty(((ActivityState)target).Answer as string);
        }
    }

    /// <summary>
    /// The questions of a page that provides them, taken anew on each of its requests.
    /// </summary>
    public class PageQuestion : CompositeQuestion
    {
        private string _Path;

        public PageQuestion(string path)
        {
            _Path = path;
        }

        protected override void OnInitialized(QuestionEventArgs e)
        {
            Questions.Clear();
            foreach (Question question in new CompositeQuestionProvider(_Path).GetQuestions(e.Controller).Questions)
            {
                Questions.Add(question);
            }
            base.OnInitialized(e);
        }
    }

    /// <summary>
    /// Starts the activity: a handler question, a question page and a page of two questions.
    /// </summary>
    public class StartPage : Page
    {
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            ActivityController controller = new ActivityController();
            controller.Add(new HttpHandlerQuestion<string>("~/Answer.ashx"), new AnswerBag());
            controller.Add(new WebControlQuestion<string>("~/Question.aspx", "NameBox"), new AnswerBag()).Rules.Add(new NotEmptyRule());
            controller.Add(new PageQuestion("~/Composite.aspx"), null);
            controller.Finished += Finished;

            ActivityControllersSessionStack.Instance.Push(controller);
            controller.Execute();
        }

        private static void Finished(object sender, EventArgs e)
        {
            HttpContext.Current.Response.Redirect("~/Done.aspx");
        }
    }

    /// <summary>
    /// A page whose first box is answered with its four buttons. The activity is executed in Init,
    /// before the posted values are loaded and the buttons' clicks are raised.
    /// </summary>
    public class QuestionPage : Page
    {
        protected AnswerTextBox NameBox;
        protected Button NextButton;
        protected Button PreviousButton;
        protected Button EndButton;
        protected Button CancelButton;

        protected virtual Control AnswerBox
        {
            get { return NameBox; }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            AnswerController answers = new AnswerController();
            answers.SetNextButton(AnswerBox, NextButton);
            answers.SetPreviousButton(AnswerBox, PreviousButton);
            answers.SetEndButton(AnswerBox, EndButton);
            answers.SetCancelButton(AnswerBox, CancelButton);

            ActivityControllersSessionStack.Instance.Peek().Execute();
        }
    }

    /// <summary>
    /// A page of two questions, asked as one.
    /// </summary>
    public class CompositePage : QuestionPage, ICompositeQuestionProvider
    {
        protected AnswerTextBox CityBox;
        protected AnswerTextBox ColorBox;

        protected override Control AnswerBox
        {
            get { return CityBox; }
        }

        public CompositeQuestion GetQuestions()
        {
            return new CompositeQuestion(new WebControlQuestion<string>(CityBox), new WebControlQuestion<string>(ColorBox));
        }
    }

    /// <summary>
    /// A question answered by its handler as soon as it is asked: the answer counts the session's
    /// visits to it.
    /// </summary>
    public class AnswerHandler : IHttpHandler, IRequiresSessionState, IDataBag<string>, IAnswerContainer<string>
    {
        private int _Visit;

        public bool IsReusable
        {
            get { return false; }
        }

        public string Data { get; set; }

        public string Answer
        {
            get { return "visit " + _Visit; }
        }

        public void ProcessRequest(HttpContext context)
        {
            _Visit = 1 + ((int?)context.Session["visits"] ?? 0);
            context.Session["visits"] = _Visit;
            ActivityControllersSessionStack.Instance.Peek().Execute();
        }
    }

    /// <summary>
    /// Takes the finished activity off the session's stack and shows its answers.
    /// </summary>
    public class DonePage : Page
    {
        protected Label Result;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            try
            {
                ActivityController controller = (ActivityController)ActivityControllersSessionStack.Instance.Pop();
                List<string> answers = new List<string>();

                foreach (ActivityState state in controller.States)
                {
                    object[] many = state.Answer as object[];
                    answers.Add(many != null ? string.Join(", ", Array.ConvertAll(many, Convert.ToString)) : Convert.ToString(state.Answer));
                }
                string result = controller.Result == ActivityStateResult.End ? "Completed" : "Cancelled";
                Result.Text = HttpUtility.HtmlEncode(result + ": " + string.Join(" | ", answers.ToArray()));
            }
            catch (InvalidOperationException)
            {
                Result.Text = "No activity.";
            }
        }
    }
}
