/*
 * Typed primary key whose value is either set once by the protected constructor or absent. An
 * absent value makes Value and ToString throw InvalidOperationException, and Equals and
 * GetHashCode then fall back to reference identity. Once set, equality and hashing follow the
 * wrapped value, so two keys of the same runtime type holding equal values match as dictionary
 * keys.
 */
using System;

namespace Elremex.DataAccess
{
    public class PrimaryKey<T> : IPrimaryKey
    {
        #region Fields (2) 

        private T _Key;
        /// <summary>
        /// True only after the key-taking constructor; the parameterless one leaves it false.
        /// </summary>
        private bool _IsInitialized;

        #endregion Fields 

        #region Constructors (2) 

        protected PrimaryKey()
        {
        }

        protected PrimaryKey(T key)
        {
            _Key = key;
            _IsInitialized = true;
        }

        #endregion Constructors 

        #region Methods (3) 

        // Public Methods (3) 

        public override int GetHashCode()
        {
            if (_IsInitialized)
            {
                return Value.GetHashCode();
            }
            else
            {
                return base.GetHashCode();
            }
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
            {
                return true;
            }

            // The runtime types must match exactly, so a subclass key never equals a base-class
            // key with the same value.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            var other = (PrimaryKey<T>)obj;

            if (!_IsInitialized || !other._IsInitialized)
            {
                return false;
            }

            return Value.Equals(other.Value);
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        #endregion Methods 

        public T Value
        {
            get
            {
                if (!_IsInitialized)
                {
                    throw new InvalidOperationException();
                }

                return _Key;
            }
        }
        /// <summary>
        /// Returns the same value as object, boxing a value-type T, and throws the same way when
        /// unset.
        /// </summary>
        object IPrimaryKey.Value
        {
            get { return Value; }
        }
    }
}
