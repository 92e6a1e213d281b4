namespace Elremex.DataActivities
{
    /// <summary>
    /// Holds a value of a question's data: a question copies it into its control, and the answer
    /// back into its state's data.
    /// </summary>
    public interface IDataBag<T>
    {
        T Data { get; set; }
    }

    /// <summary>
    /// A control or handler that gives a question's answer.
    /// </summary>
    public interface IAnswerContainer<T>
    {
        T Answer { get; }
    }
}
