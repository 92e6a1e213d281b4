namespace Elremex.DataActivities
{
    /// <summary>
    /// What a question's answer does to its activity. The web names are aliases of the same five
    /// values.
    /// </summary>
    public enum ActivityStateResult
    {
        /// <summary>The question waits for its answer.</summary>
        Pending,
        /// <summary>The question is answered: go on to the next one.</summary>
        Next,
        /// <summary>Go back to the previous question.</summary>
        Previous,
        /// <summary>The question is answered and the activity ends.</summary>
        End,
        /// <summary>The activity is cancelled.</summary>
        Cancel,

        Suspended = Pending,
        QuestionAnswered = Next,
        QuestionPrevious = Previous,
        ActivityCompleted = End,
        Completion = End,
        QuestionCancelled = Cancel,
    }
}
