using System.Web.UI;

namespace Elremex.DataActivities.UI.Web
{
  /// <summary>
  /// An extension of the <see cref="ControlQuestion" /> class that provides
  /// the ability to pass and copy typed data to and from your inner controll.
  /// </summary>
  /// <typeparam name="TAnswer">The type of data expected from the data object</typeparam>
  public class ControlQuestion<TAnswer> : ControlQuestion
  {
    /// <summary>
    /// <see cref="ControlQuestion(string , string)" />
    /// </summary>
    /// <param name="path"><see cref="ControlQuestion(string , string)" /></param>
    /// <param name="controlId"><see cref="ControlQuestion(string , string)" /></param>
    public ControlQuestion(string path, string controlId) : base(path, controlId)
    {
    }
    /// <summary>
    /// <see cref="ControlQuestion(Control)" />
    /// </summary>
    /// <param name="control"><see cref="ControlQuestion(Control)" /></param>
    public ControlQuestion(Control control) : base(control)
    {
    }
    /// <summary>
    /// After the base class loads the control, it looks for any IDataBag
    /// providers and consumers and transfers data from one to the other if
    /// they are compatible
    /// </summary>
    /// <param name="e">Class providing access to current controller and more</param>
    protected override void OnInitialized(QuestionEventArgs e)
    {
      // The base call runs first so Control is already loaded when it is cast below.
      base.OnInitialized(e);
      IDataBag<TAnswer> target = Control as IDataBag<TAnswer>;
      IDataBag<TAnswer> source = e.Controller.CurrentState.Data as IDataBag<TAnswer>;
      // Data is copied only when both the control and the current state hold a bag of the same
      // TAnswer. Otherwise the control keeps whatever data it had, and nothing is thrown.
      if (target != null && source != null)
      {
        target.Data = source.Data;
      }
    }
    /// <summary>
    /// This looks for the inner control to expose IAnswerContainer.  It then
    /// gets the answer out as a typed object (instead of object) and makes it
    /// available to the Scenario/Activity
    /// </summary>
    /// <param name="e">Class providing access to current controller and more</param>
    protected override void OnAnswering(AnswerEventArgs e)
    {
      base.OnAnswering(e);
      IAnswerContainer<TAnswer> container = Control as IAnswerContainer<TAnswer>;
      IDataBag<TAnswer> data = e.Data as IDataBag<TAnswer>;
      if (container != null)
      {
        // If the control is not an IAnswerContainer<TAnswer>, e.Answer stays as the base call left
        // it.
        e.Answer = container.Answer;
        if (data != null)
        {
          // The answer also goes into the state's bag, so the next OnInitialized can hand it back
          // to the control.
          data.Data = container.Answer;
        }
      }
    }
  }
}
