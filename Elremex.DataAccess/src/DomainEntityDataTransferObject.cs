/*
 * Settable bag of an entity's data, children and three state flags, with no checks.
 * DataMapperBase.GetData fills it, and SetData copies it back into an entity. Clone copies it
 * shallowly.
 */
using System.Collections;

namespace Elremex.DataAccess
{
    /// <summary>
    /// The envelope a data mapper gives for an entity: its data, its children and its state.
    /// </summary>
    public class DomainEntityDataTransferObject : IDomainEntityDataTransferObject
    {
        #region Fields (5) 

        private IDataTransferObject _Data;
        /// <summary>
        /// Holds the dictionary reference as given, so changes made through either holder show in
        /// both.
        /// </summary>
        private IDictionary _Childs;
        private bool _IsLoaded;
        private bool _IsModified;
        private bool _IsNew;

        #endregion Fields 

        #region Properties (5) 

        public IDataTransferObject Data
        {
            get { return _Data; }
            set { _Data = value; }
        }

        public IDictionary Childs
        {
            get { return _Childs; }
            set { _Childs = value; }
        }

        public bool IsLoaded
        {
            get { return _IsLoaded; }
            set { _IsLoaded = value; }
        }

        public bool IsModified
        {
            get { return _IsModified; }
            set { _IsModified = value; }
        }

        public bool IsNew
        {
            get { return _IsNew; }
            set { _IsNew = value; }
        }

        #endregion Properties 

        #region Methods (1) 

        public object Clone()
        {
            // The flags are copied by value, but Data and Childs are copied only as references; a
            // deep copy of Data comes from GetData with deep set, not from here.
            return MemberwiseClone();
        }

        #endregion Methods 
    }
}
