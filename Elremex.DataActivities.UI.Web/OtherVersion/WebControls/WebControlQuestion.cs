using System;
using System.Web.UI.WebControls;
using System.Web.UI;
using Elremex;

namespace Elremex.DataActivities.UI.Web.WebControls
{
  /// <summary>
  /// This class wraps a WebControl (Control will also work) and hooks up to the
  /// buttons to route navigation to the controller (also optionally provides
  /// data access to your data bag).
  /// </summary>
  /// <remarks>
  /// To get proper interactivity with your control, you will place your control
  /// on a page and look to the fabricated ControlId (typically the name you
  /// give to the control when declaring in your markup).  Then you can create a
  /// ControlQuestion with only that control id parameter and Activity path of "".
  /// </remarks>
  public class WebControlQuestion : ControlQuestion
  {
    /// <summary>
    /// <see cref="ControlQuestion(string , string)" />
    /// </summary>
    /// <param name="path"><see cref="ControlQuestion(string , string)" /></param>
    /// <param name="controlId"><see cref="ControlQuestion(string , string)" /></param>
    public WebControlQuestion(string path, string controlId)
      : base(path, controlId)
    {
    }
    /// <summary>
    /// <see cref="ControlQuestion(Control)" />
    /// </summary>
    /// <param name="control"><see cref="ControlQuestion(Control)" /></param>
    public WebControlQuestion(WebControl control)
      : base(control)
    {
    }
    /// <summary>
    /// After the base class loads the control, we set up event routing to the
    /// controller so that we can respond do Cancel, Previous, Next, and Finish.
    /// </summary>
    /// <param name="controller"><see cref="ControlQuestion.Ask(IActivityController)" /></param>
    /// <returns><see cref="ControlQuestion.Ask(IActivityController)" /></returns>
    public override ActivityStateResult Ask(IActivityController controller)
    {
      AnswerController ac = new AnswerController();

      // Each button is optional. A null lookup leaves that navigation unwired, and clicking
      // anything else does nothing here.
      IButtonControl bc = ac.GetCancelButton(Control);
      if (bc != null)
      {
        // The handler captures this call's controller, so a click reports to the controller that
        // asked, not to one stored on the instance.
        bc.Click += delegate(object sender, EventArgs e)
        {
          controller.Execute(ActivityStateResult.Cancel);
        };
      }

      // The end (Finish) button maps to Completion; there is no separate Finish result.
      bc = ac.GetEndButton(Control);
      if (bc != null)
      {
        bc.Click += delegate(object sender, EventArgs e)
        {
          controller.Execute(ActivityStateResult.Completion);
        };
      }

      bc = ac.GetNextButton(Control);
      if (bc != null)
      {
        bc.Click += delegate(object sender, EventArgs e)
        {
          controller.Execute(ActivityStateResult.Next);
        };
      }

      bc = ac.GetPreviousButton(Control);
      if (bc != null)
      {
        bc.Click += delegate(object sender, EventArgs e)
        {
          controller.Execute(ActivityStateResult.Previous);
        };
      }
      // Clicks call the controller directly through the handlers. The value returned here is
      // whatever the base class reports for the question itself.
      return base.Ask(controller);
    }
  }
}
