using System;

namespace Elremex.DataActivities
{
    /// <summary>
    /// One step of an activity. The controller initializes it, asks it, has it answer when the
    /// activity goes on, and terminates it when it leaves it.
    /// </summary>
    public abstract class Question
    {
        #region Events

        public event EventHandler<QuestionEventArgs> Initialized;
        public event EventHandler<AnswerEventArgs> Answering;
        public event EventHandler<QuestionEventArgs> Terminated;

        #endregion Events

        #region Methods

        /// <summary>
        /// Pending waits for the answer; Next (answered) lets the activity go on at once.
        /// </summary>
        public abstract ActivityStateResult Ask(IActivityController controller);

        internal void Initialize(IActivityController controller)
        {
            OnInitialized(new QuestionEventArgs(controller));
        }

        internal object Answer(IActivityController controller, object data)
        {
            AnswerEventArgs e = new AnswerEventArgs(controller, data);

            OnAnswering(e);
            return e.Answer;
        }

        internal void Terminate(IActivityController controller)
        {
            OnTerminated(new QuestionEventArgs(controller));
        }

        protected virtual void OnInitialized(QuestionEventArgs e)
        {
            if (Initialized != null)
            {
                Initialized(this, e);
            }
        }

        protected virtual void OnAnswering(AnswerEventArgs e)
        {
            if (Answering != null)
            {
                Answering(this, e);
            }
        }

        protected virtual void OnTerminated(QuestionEventArgs e)
        {
            if (Terminated != null)
            {
                Terminated(this, e);
            }
        }

        #endregion Methods
    }
}
