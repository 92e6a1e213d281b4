/*
 * Tests that drive the Forms sample wizard through its buttons and check what its controller
 * records. Each test gets a new WizardForm, which the constructor shows, and Dispose disposes it
 * after the test. After showing the form and after each click, Application.DoEvents pumps pending
 * messages so that handlers have run before any assert. The controller keeps the question states
 * in order and tracks the current one; the tests read its answers, results and finished flag. The
 * last tests reach AnswerController's private static _Properties store by reflection, and check
 * which controls the two extender providers accept.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using Elremex.DataActivities;
using Elremex.DataActivities.UI.Forms;
using FormsSample;
using Xunit;

namespace Elremex.Tests
{
    /// <summary>
    /// The wizard of the Forms sample, shown under Xvfb and clicked with PerformClick.
    /// </summary>
    public class FormsTests : IDisposable
    {
        private readonly WizardForm _Form = new WizardForm();

        public FormsTests()
        {
            _Form.Show();
            // Pumping messages here lets the form finish showing before a test reads its state.
            Application.DoEvents();
        }

        public void Dispose()
        {
            _Form.Dispose();
        }

        private void Click(Button button)
        {
            // PerformClick raises Click directly, and DoEvents then runs anything that click
            // posted.
            button.PerformClick();
            Application.DoEvents();
        }

        [Fact]
        public void NextStoresTheAnswerAndAsksTheNextQuestion()
        {
            Assert.Same(_Form.Controller.States[0], _Form.Controller.CurrentState);
            _Form.NameBox.Text = "Ana";
            Click(_Form.NextButton);
            Assert.Equal("Ana", _Form.Controller.States[0].Answer);
            // The answer is kept both as the state's Answer and in its AnswerBag data.
            Assert.Equal("Ana", ((AnswerBag)_Form.Controller.States[0].Data).Data);
            Assert.Same(_Form.Controller.States[1], _Form.Controller.CurrentState);
            Assert.True(_Form.CityBox.Visible);
        }

        [Fact]
        public void AnEmptyAnswerIsRefused()
        {
            Click(_Form.NextButton);
            Assert.Same(_Form.Controller.States[0], _Form.Controller.CurrentState);
            Assert.Null(_Form.Controller.States[0].Answer);
        }

        [Fact]
        public void PreviousBringsTheEarlierValueBackAndFiresOnce()
        {
            int asked = 0;
            // Fires once each time the first question is entered again. The first Previous makes 1
            // and the second makes 2, and subscribing does not count.
            _Form.Controller.CurrentQuestion.Initialized += (sender, e) => asked++;
            _Form.NameBox.Text = "Ana";
            Click(_Form.NextButton);
            _Form.NameBox.Text = "";
            Click(_Form.PreviousButton);
            Assert.Equal("Ana", _Form.NameBox.Text);

            Click(_Form.NextButton);
            Click(_Form.PreviousButton);
            Assert.Equal(2, asked);
        }

        [Fact]
        public void CancelEndsTheActivityUnanswered()
        {
            Click(_Form.CancelButtonControl);
            Assert.True(_Form.Controller.IsFinished);
            Assert.Equal(ActivityStateResult.Cancel, _Form.Controller.Result);
            Assert.Null(_Form.Controller.States[0].Answer);
            // Cancel also disposes the form.
            Assert.True(_Form.IsDisposed);
        }

        [Fact]
        public void EndCompletesTheActivityWithTheAnswer()
        {
            _Form.NameBox.Text = "Ana";
            Click(_Form.EndButton);
            Assert.Equal(ActivityStateResult.End, _Form.Controller.Result);
            Assert.Equal("Ana", _Form.Controller.States[0].Answer);
        }

        [Fact]
        public void ClosingTheFormWhileAQuestionIsPendingLeavesNoButtonsStored()
        {
            // Reads the private static _Properties dictionary by reflection. It holds the NameBox
            // while the form is open, and closing the form must remove it even though an answer
            // was typed.
            IDictionary store = (IDictionary)typeof(AnswerController).GetField("_Properties", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Assert.True(store.Contains(_Form.NameBox));
            _Form.NameBox.Text = "Ana";
            _Form.Close();
            Assert.False(store.Contains(_Form.NameBox));
        }

        [Fact]
        public void QuestionNameComesFromTheQuestionProvider()
        {
            Assert.Equal("City", new ControlQuestion(_Form.CityBox).Name);
            // A TextBox that the question provider never named gives a null Name.
            Assert.Null(new ControlQuestion(new TextBox()).Name);
        }

        [Fact]
        public void ExtendersExtendValidatingControlsOnly()
        {
            foreach (IExtenderProvider provider in new IExtenderProvider[] { new AnswerController(), new QuestionProvider() })
            {
                Assert.True(provider.CanExtend(new TextBox()));
                // Controls with CausesValidation off, a Form, and any object that is not a control
                // are all refused.
                Assert.False(provider.CanExtend(new TextBox { CausesValidation = false }));
                Assert.False(provider.CanExtend(new Form()));
                Assert.False(provider.CanExtend("text"));
            }
        }
    }
}
