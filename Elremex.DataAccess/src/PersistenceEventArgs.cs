/*
 * The context is fixed in the constructor and can only be read afterwards. A null context is kept
 * as given, because nothing checks it.
 */
using System;

namespace Elremex.DataAccess
{
    /// <summary>
    /// Carries the context a save or delete runs in.
    /// </summary>
    public class PersistenceEventArgs : EventArgs
    {
        #region Fields (1) 

        private IPersistenceContext _Context;

        #endregion Fields 

        #region Constructors (1) 

        public PersistenceEventArgs(IPersistenceContext context)
        {
            _Context = context;
        }

        #endregion Constructors 

        #region Properties (1) 

        public IPersistenceContext Context
        {
            get { return _Context; }
        }

        #endregion Properties 
    }
}
