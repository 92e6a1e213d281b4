/*
 * Adds navigation buttons to control questions. Ask looks up the cancel, end, next and previous
 * buttons that AnswerController has registered for the question's control. It attaches Click
 * handlers that execute the controller with the matching result. Both classes do the same and then
 * return the base result, Suspended, so the outcome is set by the button clicks.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Elremex.DataActivities.UI.Web.WebControls
{
    public class WebControlQuestion
        :
        ControlQuestion
    {
        public WebControlQuestion(string path, string controlId)
            : base(path, controlId)
        {
        }

        public WebControlQuestion(WebControl control)
            : base(control)
        {
        }

        public override ActivityStateResult Ask(IActivityController controller)
        {
            // A new instance sees the same settings because AnswerController stores them in a
            // static table keyed by the control.
            AnswerController ac = new AnswerController();
            // Control must already be resolved here, since a null control makes the lookup throw
            // ArgumentNullException; a button left unset is null and gets no handler.
            IButtonControl b = ac.GetCancelButton(this.Control);
            if (b != null)
            {
                // The handler captures controller, so a click executes whichever controller was
                // passed to this call of Ask; each call of Ask adds one more handler per button.
                b.Click += delegate(object c, EventArgs e) {
                    controller.Execute(ActivityStateResult.QuestionCancelled);
                };
            }

            // End completes the whole activity rather than answering only this question.
            b = ac.GetEndButton(this.Control);
            if (b != null)
            {
                b.Click += delegate(object c, EventArgs e)
                {
                    controller.Execute(ActivityStateResult.ActivityCompleted);
                };
            }

            b = ac.GetNextButton(this.Control);
            if (b != null)
            {
                b.Click += delegate(object c, EventArgs e)
                {
                    controller.Execute(ActivityStateResult.QuestionAnswered);
                };
            }

            b = ac.GetPreviousButton(this.Control);
            if (b != null)
            {
                b.Click += delegate(object c, EventArgs e)
                {
                    controller.Execute(ActivityStateResult.QuestionPrevious);
                };
            }

            return base.Ask(controller);
        }
    }

    public class WebControlQuestion<TAnswer>
        :
        ControlQuestion<TAnswer>
    {
        public WebControlQuestion(string path, string controlId)
            : base(path, controlId)
        {
        }

        public WebControlQuestion(WebControl control)
            : base(control)
        {
        }

        public override ActivityStateResult Ask(IActivityController controller)
        {
            // Same wiring as WebControlQuestion.Ask, for questions whose control also supplies and
            // receives an answer of type TAnswer.
            AnswerController ac = new AnswerController();
            IButtonControl b = ac.GetCancelButton(this.Control);
            if (b != null)
            {
                b.Click += delegate(object c, EventArgs e)
                {
                    controller.Execute(ActivityStateResult.QuestionCancelled);
                };
            }

            b = ac.GetEndButton(this.Control);
            if (b != null)
            {
                b.Click += delegate(object c, EventArgs e)
                {
                    controller.Execute(ActivityStateResult.ActivityCompleted);
                };
            }

            b = ac.GetNextButton(this.Control);
            if (b != null)
            {
                b.Click += delegate(object c, EventArgs e)
                {
                    controller.Execute(ActivityStateResult.QuestionAnswered);
                };
            }

            b = ac.GetPreviousButton(this.Control);
            if (b != null)
            {
                b.Click += delegate(object c, EventArgs e)
                {
                    controller.Execute(ActivityStateResult.QuestionPrevious);
                };
            }

            // ControlQuestion.Ask returns Suspended, so the result comes later from a button
            // click.
            return base.Ask(controller);
        }
    }
}
