using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Elremex.DataActivities.UI.Web.WebControls
{
    /// <summary>
    /// Design-time extender that records which buttons cancel, end, go forward or go back for a
    /// given control.
    /// </summary>
    [ProvideProperty("NextButton", typeof(IButtonControl))]
    [ProvideProperty("EndButton", typeof(IButtonControl))]
    [ProvideProperty("CancelButton", typeof(IButtonControl))]
    [ProvideProperty("PreviousButton", typeof(IButtonControl))]
    [NonVisualControl]
	[System.ComponentModel.Designer(typeof(System.Web.UI.Design.ControlDesigner))]
    public class AnswerController	
		:
		Control,
		IExtenderProvider
    {
        private class Properties
        {
            public IButtonControl CancelButton;
            public IButtonControl EndButton;
            public IButtonControl NextButton;
            public IButtonControl PreviousButton;
        }

        /// <summary>
        /// This is static, so settings are shared by every instance.
        /// WebControlQuestion relies on this by creating a fresh AnswerController to read them.
        /// Entries are keyed by the control itself, so each page and each request keeps its own,
        /// and an entry goes with its control. The table is safe for concurrent requests.
        /// </summary>
        private static ConditionalWeakTable<Control, Properties> _Properties =
            new ConditionalWeakTable<Control, Properties>();

    	public AnswerController()
    	{
    	}
        public AnswerController(System.ComponentModel.IContainer container)
            : this()
        {
            container.Add(this);
        }

        #region IExtenderProvider Members

        public bool CanExtend(object extendee)
        {
            return extendee is IButtonControl;
        }

        #endregion

        [SRCategory("Category_Activity")]
        [System.ComponentModel.DefaultValue(null)]
        public IButtonControl GetCancelButton(Control c)
        {
            return GetProperties(c).CancelButton;
        }

        public void SetCancelButton(Control c, IButtonControl value)
        {
            GetProperties(c).CancelButton = value;
        }

        [System.ComponentModel.DefaultValue(null)]
        [SRCategory("Category_Activity")]
        public IButtonControl GetEndButton(Control c)
        {
            return GetProperties(c).EndButton;
        }

        public void SetEndButton(Control c, IButtonControl value)
        {
            GetProperties(c).EndButton = value;
        }

        [SRCategory("Category_Activity")]
        [System.ComponentModel.DefaultValue(null)]
        public IButtonControl GetNextButton(Control c)
        {
            return GetProperties(c).NextButton;
        }

        public void SetNextButton(Control c, IButtonControl value)
        {
            GetProperties(c).NextButton = value;
        }

        [SRCategory("Category_Activity")]
        [System.ComponentModel.DefaultValue(null)]
        public IButtonControl GetPreviousButton(Control c)
        {
            return GetProperties(c).PreviousButton;
        }

        public void SetPreviousButton(Control c, IButtonControl value)
        {
            GetProperties(c).PreviousButton = value;
        }

        /// <summary>
        /// A getter call adds an empty entry for an unknown control. A null control makes the
        /// table throw ArgumentNullException.
        /// </summary>
        private Properties GetProperties(Control c)
        {
            return _Properties.GetOrCreateValue(c);
        }
    }
}
