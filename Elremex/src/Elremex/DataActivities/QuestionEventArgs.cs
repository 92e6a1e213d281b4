/*
 * Event data that carries the controller driving a question through its steps; the derived
 * answering arguments add the state's data and a settable answer, which a handler fills while the
 * question is answered.
 */
using System;

namespace Elremex.DataActivities
{
    public class QuestionEventArgs : EventArgs
    {
        private IActivityController _Controller;

        public QuestionEventArgs(IActivityController controller)
        {
            _Controller = controller;
        }

        public IActivityController Controller
        {
            get { return _Controller; }
        }
    }

    /// <summary>
    /// Raised while a question is answered: Data is its state's data, Answer what it answers.
    /// </summary>
    public class AnswerEventArgs : QuestionEventArgs
    {
        private object _Data;
        private object _Answer;

        public AnswerEventArgs(IActivityController controller, object data)
            : base(controller)
        {
            _Data = data;
        }

        public object Data
        {
            get { return _Data; }
        }

        /// <summary>
        /// Starts null; Question.Answer returns whatever the handlers left here, e.g.
        /// CompositeQuestion puts the array of its inner questions' answers.
        /// </summary>
        public object Answer
        {
            get { return _Answer; }
            set { _Answer = value; }
        }
    }
}
