using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Elremex.DataActivities
{
    /// <summary>
    /// Runs an activity: its questions in order, each with its state. Finished tells the owner
    /// that the activity is over, and Result whether it ended or was cancelled.
    /// </summary>
    public class ActivityController : IActivityController
    {
        #region Fields

        private List<Question> _Questions = new List<Question>();
        private List<ActivityState> _States = new List<ActivityState>();
        private int _Index;
        private bool _IsFinished;
        private ActivityStateResult _Result = ActivityStateResult.Pending;

        #endregion Fields

        #region Events

        public event EventHandler Finished;

        #endregion Events

        #region Properties

        public ReadOnlyCollection<ActivityState> States
        {
            get { return _States.AsReadOnly(); }
        }

        public ActivityState CurrentState
        {
            get { return _States[_Index]; }
        }

        public Question CurrentQuestion
        {
            get { return _Questions[_Index]; }
        }

        public bool IsFinished
        {
            get { return _IsFinished; }
        }

        /// <summary>
        /// End or Cancel once the activity is over; Pending until then.
        /// </summary>
        public ActivityStateResult Result
        {
            get { return _Result; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Adds a question with the data its state starts from, and gives that state.
        /// </summary>
        public ActivityState Add(Question question, object data)
        {
            ActivityState state = new ActivityState(data);

            _Questions.Add(question);
            _States.Add(state);
            return state;
        }

        public void Execute()
        {
            if (_IsFinished)
            {
                return;
            }

            if (_Index >= _Questions.Count)
            {
                Finish(ActivityStateResult.End);
                return;
            }

            CurrentQuestion.Initialize(this);
            Execute(CurrentQuestion.Ask(this));
        }

        /// <summary>
        /// Next and End answer the current question first, and an answer that breaks its state's
        /// rules keeps it asked; Previous and Cancel leave it unanswered. Every other result
        /// terminates it.
        /// </summary>
        public void Execute(ActivityStateResult result)
        {
            if (_IsFinished || result == ActivityStateResult.Pending)
            {
                return;
            }

            Question question = CurrentQuestion;

            if (result == ActivityStateResult.Next || result == ActivityStateResult.End)
            {
                CurrentState.Answer = question.Answer(this, CurrentState.Data);

                if (!CurrentState.Validate())
                {
                    return;
                }
            }
            question.Terminate(this);

            switch (result)
            {
                case ActivityStateResult.Next:
                    _Index++;
                    Execute();
                    break;
                case ActivityStateResult.Previous:
                    _Index = Math.Max(_Index - 1, 0);
                    Execute();
                    break;
                default:
                    Finish(result);
                    break;
            }
        }

        private void Finish(ActivityStateResult result)
        {
            _IsFinished = true;
            _Result = result;
            _Index = Math.Min(_Index, _Questions.Count - 1);

            if (Finished != null)
            {
                Finished(this, EventArgs.Empty);
            }
        }

        #endregion Methods
    }
}
