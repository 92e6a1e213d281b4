/*
 * Builds a two-question Windows Forms wizard on the activity classes: each text box is one
 * question whose answer is its text, checked by a rule that refuses blank text, and the form
 * closes when the activity finishes. After the form closes, Main prints the activity's result and
 * every state's answer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Elremex.DataActivities;
using Elremex.DataActivities.UI.Forms;
using Elremex.DataRules;

namespace FormsSample
{
    /// <summary>
    /// A text box that answers a question with its text.
    /// </summary>
    public class AnswerTextBox : TextBox, IDataBag<string>, IAnswerContainer<string>
    {
        public string Data
        {
            // Data and Answer are both the box's text, so data put into the box comes back as the
            // answer unchanged.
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
        /// <summary>
        /// Starts null; each question's state gets its own bag as its data.
        /// </summary>
        public string Data { get; set; }
    }

    /// <summary>
    /// Refuses an empty answer in the question's text box.
    /// </summary>
    public class NotEmptyRule : IRule
    {
        private AnswerTextBox _Box;

        public NotEmptyRule(AnswerTextBox box)
        {
            _Box = box;
        }

        /// <summary>
        /// No property: with Always, the rule is checked by whole-state validation as well as by
        /// any property's.
        /// </summary>
        public string PropertyName { get { return null; } }
        public string Description { get { return "An answer is needed."; } }
        public RuleValidationMode ValidationMode { get { return RuleValidationMode.Always; } }

        public bool Validate(object target)
        {
            // Reads the box, not the target; text of only spaces counts as empty, so "  " is
            // refused and the activity stays on the question.
            return _Box.Answer.Trim().Length > 0;
        }
    }

    /// <summary>
    /// A two-question wizard: each question's box shows while it is asked; the four buttons
    /// are assigned to both boxes.
    /// </summary>
    public class WizardForm : AnswerForm
    {
        public readonly AnswerTextBox NameBox = new AnswerTextBox();
        public readonly AnswerTextBox CityBox = new AnswerTextBox();
        public readonly Button NextButton = new Button { Text = "Next", Location = new Point(10, 60) };
        /// <summary>
        /// Clicking Previous or Cancel raises no Validating on the focused box; both also leave the
        /// question unanswered, so the empty-answer rule is never checked for them.
        /// </summary>
        public readonly Button PreviousButton = new Button { Text = "Previous", Location = new Point(90, 60), CausesValidation = false };
        public readonly Button EndButton = new Button { Text = "End", Location = new Point(170, 60) };
        public readonly Button CancelButtonControl = new Button { Text = "Cancel", Location = new Point(10, 90), CausesValidation = false };
        public readonly ActivityController Controller = new ActivityController();

        public WizardForm()
        {
            Text = "Wizard";
            Controls.AddRange(new Control[] { NameBox, CityBox, NextButton, PreviousButton, EndButton, CancelButtonControl });
            AddQuestion(NameBox, "Name");
            AddQuestion(CityBox, "City");
            ActivityController = Controller;
            // Finishing, whether by End, Cancel or moving past the last question, closes the form.
            Controller.Finished += (sender, e) => Close();
        }

        private void AddQuestion(AnswerTextBox box, string name)
        {
            box.Location = new Point(10, 20);
            // Both boxes share one place and start hidden; the Initialized handler shows and
            // focuses a box when its question is asked and Terminated hides it, so only the
            // current one shows.
            box.Visible = false;
            AnswerController.SetNextControl(box, NextButton);
            AnswerController.SetPreviousControl(box, PreviousButton);
            AnswerController.SetEndControl(box, EndButton);
            AnswerController.SetCancelControl(box, CancelButtonControl);
            QuestionProvider.SetQuestionName(box, name);

            ControlQuestion<string> question = new ControlQuestion<string>(box);
            question.Initialized += (sender, e) => { box.Visible = true; box.Focus(); };
            question.Terminated += (sender, e) => box.Visible = false;
            // The rule goes on the state that Add returns, which ActivityController validates
            // after Next or End before moving on.
            Controller.Add(question, new AnswerBag()).Rules.Add(new NotEmptyRule(box));
        }
    }

    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            WizardForm form = new WizardForm();

            Application.Run(form);
            // If the form is closed before the activity finishes, the result is still Pending, and
            // a question never answered prints an empty answer.
            Console.WriteLine("activity: {0}", form.Controller.Result);
            foreach (ActivityState state in form.Controller.States)
            {
                Console.WriteLine("answer: {0}", state.Answer);
            }
        }
    }
}
