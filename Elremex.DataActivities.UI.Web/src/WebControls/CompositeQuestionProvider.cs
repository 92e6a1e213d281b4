/*
 * Gets the composite question of a page. It redirects to the stored path when the request is for
 * another page, then asks the current handler, which must implement ICompositeQuestionProvider or
 * the cast throws InvalidCastException.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Elremex.DataActivities.UI.Web.WebControls
{
    public class CompositeQuestionProvider
    {
        private string _Path;

        public CompositeQuestionProvider()
        {
            _Path = HttpContext.Current.Request.Path;
        }

        public CompositeQuestionProvider(string path)
        {
            _Path = path;
        }

        public CompositeQuestion GetQuestions(IActivityController
            controller)
        {
            if (HttpContext.Current.Server.MapPath(
                HttpContext.Current.Request.Path) != HttpContext.Current.Server.MapPath(_Path))
            {
                HttpContext.Current.Response.Redirect(_Path);
            }

            return ((ICompositeQuestionProvider)HttpContext.Current.Handler)
                .GetQuestions();
        }
    }
}
