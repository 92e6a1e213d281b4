/*
 * Keeps a stack of activity controllers for each user session behind one shared instance. Every
 * call goes through the Stack property, which finds the stack in the current session under this
 * instance's key, or creates and stores a synchronized one on first use.
 */
using System;
using System.Collections;

using Elremex.DataActivities;


namespace Elremex.DataActivities.UI.Web
{
	public sealed class ActivityControllersSessionStack
	{
		// Made by the type initializer, which runs once even when the first requests come together.
		static ActivityControllersSessionStack _Instance = new ActivityControllersSessionStack();
		private string _SessionKey;
		private ActivityControllersSessionStack()
		{
			// The key joins the type name with a new GUID, so it changes each time the instance is
			// made.
			_SessionKey = string.Format(
				"{0}:{1}"
				, this.GetType()
				, Guid.NewGuid()
				);
		}

		public void Clear()
		{
			this.Stack.Clear();
		}

		public void Push(
			IActivityController controller
			)
		{
			this.Stack.Push(controller);
		}

		public IActivityController Pop()
		{
			// Pop and Peek on an empty stack throw InvalidOperationException.
			return (IActivityController)(this.Stack.Pop());
		}

		public IActivityController Peek()
		{
			return (IActivityController)(this.Stack.Peek());
		}

		private Stack Stack
		{
			get
			{
				// Needs a current HTTP request with session state.
				Stack lStack = System.Web.HttpContext.Current.Session[_SessionKey] as Stack;
				
				if ( lStack == null )
				{
					lStack = Stack.Synchronized( new Stack() );

					System.Web.HttpContext.Current.Session[_SessionKey] = lStack;
				}

				return lStack;
			}
		}


		public static ActivityControllersSessionStack Instance
		{
			get
			{
				if ( _Instance == null )
				{
					_Instance = new ActivityControllersSessionStack();
				}

				return _Instance;
			}
		}

	}
}
