using Elremex.DataRules;

namespace Elremex.DataActivities
{
    /// <summary>
    /// The state of one question of an activity: the data it starts from, the answer it gave and
    /// the rules the answer must keep before the activity goes on.
    /// </summary>
    public class ActivityState : Validatable
    {
        #region Fields

        private object _Data;
        private object _Answer;

        #endregion Fields

        #region Constructors

        public ActivityState(object data)
        {
            _Data = data;
        }

        #endregion Constructors

        #region Properties

        public object Data
        {
            get { return _Data; }
        }

        /// <summary>
        /// What the question answered the last time it was answered.
        /// </summary>
        public object Answer
        {
            get { return _Answer; }
            set { _Answer = value; }
        }

        #endregion Properties
    }
}
