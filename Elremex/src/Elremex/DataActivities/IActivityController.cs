namespace Elremex.DataActivities
{
    /// <summary>
    /// Drives an activity's questions: asks the current one and moves on by its result.
    /// </summary>
    public interface IActivityController
    {
        /// <summary>
        /// Initializes and asks the current question.
        /// </summary>
        void Execute();

        /// <summary>
        /// Acts on the current question's result.
        /// </summary>
        void Execute(ActivityStateResult result);

        ActivityState CurrentState { get; }
    }
}
