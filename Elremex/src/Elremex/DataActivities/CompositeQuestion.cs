using System.Collections.ObjectModel;

namespace Elremex.DataActivities
{
    /// <summary>
    /// The questions of one page asked as one: each is initialized, asked, answered and terminated
    /// with it, and its answer is the array of theirs.
    /// </summary>
    public class CompositeQuestion : Question
    {
        private Collection<Question> _Questions = new Collection<Question>();

        public CompositeQuestion(params Question[] questions)
        {
            foreach (Question question in questions)
            {
                _Questions.Add(question);
            }
        }

        public Collection<Question> Questions
        {
            get { return _Questions; }
        }

        /// <summary>
        /// Answered when every question is; otherwise the result of the first that is not.
        /// </summary>
        public override ActivityStateResult Ask(IActivityController controller)
        {
            ActivityStateResult result = ActivityStateResult.Next;

            foreach (Question question in _Questions)
            {
                ActivityStateResult asked = question.Ask(controller);

                if (result == ActivityStateResult.Next)
                {
                    result = asked;
                }
            }
            return result;
        }

        protected override void OnInitialized(QuestionEventArgs e)
        {
            foreach (Question question in _Questions)
            {
                question.Initialize(e.Controller);
            }
            base.OnInitialized(e);
        }

        protected override void OnAnswering(AnswerEventArgs e)
        {
            object[] answers = new object[_Questions.Count];

            for (int i = 0; i < answers.Length; i++)
            {
                answers[i] = _Questions[i].Answer(e.Controller, e.Data);
            }
            e.Answer = answers;
            base.OnAnswering(e);
        }

        protected override void OnTerminated(QuestionEventArgs e)
        {
            foreach (Question question in _Questions)
            {
                question.Terminate(e.Controller);
            }
            base.OnTerminated(e);
        }
    }
}
