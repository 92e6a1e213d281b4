/*
 * Keeps a stack of activity controllers for each user session. One shared instance is created once
 * per application domain. It reaches the current request's session through HttpContext.Current and
 * stores a synchronized Stack there, under a key unique to that instance. Push, Pop, Peek and
 * Clear all go through the Stack property, so they need a request that has session state, and the
 * stack is created on first use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Web;

namespace Elremex.DataActivities.UI.Web
{
    /// <summary>
    /// Stack based on the current session.
    /// </summary>
    public sealed class ActivityControllersSessionStack
    {
        /// <summary>
        /// Made by the type initializer, which runs once even when the first requests come together.
        /// </summary>
        private static ActivityControllersSessionStack _Instance = new ActivityControllersSessionStack();

        private string _SessionKey;

        private ActivityControllersSessionStack()
        {
            // The Guid is made once per instance, so every session uses the same key while the
            // application domain lives, and a new domain cannot see stacks stored under the old
            // key.
            _SessionKey = string.Format("{0}:{1}", GetType(),
                Guid.NewGuid());
        }

        public void Clear()
        {
            System.Diagnostics.Trace.WriteLine("Clearing controller stack");

            Stack.Clear();
        }

        public void Push(IActivityController controller)
        {
            System.Diagnostics.Trace.WriteLine(
                string.Format(CultureInfo.CurrentCulture,
                "Pushing controller {0}",
                controller));

            Stack.Push(controller);
        }

        public IActivityController Pop()
        {
            System.Diagnostics.Trace.WriteLine("Popping controller");

            // Pop and Peek throw InvalidOperationException when the session's stack is empty.
            return (IActivityController)this.Stack.Pop();
        }

        public IActivityController Peek()
        {
            return (IActivityController)this.Stack.Peek();
        }

        private System.Collections.Stack Stack
        {
            get
            {
                Stack stack = HttpContext.Current.Session[this._SessionKey] as
                    Stack;

                if (stack == null)
                {
                    stack = System.Collections.Stack.Synchronized(new Stack());

                    HttpContext.Current.Session[this._SessionKey] = stack;
                }

                return stack;
            }
        }

        public static ActivityControllersSessionStack Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new ActivityControllersSessionStack();
                }

                return _Instance;
            }
        }
    }
}
