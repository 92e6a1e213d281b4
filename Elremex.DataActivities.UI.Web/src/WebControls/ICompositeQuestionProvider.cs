namespace Elremex.DataActivities.UI.Web.WebControls
{
    /// <summary>
    /// Describes objects that provide a <see cref="CompositeQuestion"/>.
    /// </summary>
    public interface ICompositeQuestionProvider
    {
        /// <summary>
        /// Implemented by the page that CompositeQuestionProvider casts the current handler to.
        /// </summary>
        CompositeQuestion GetQuestions();
    }
}
