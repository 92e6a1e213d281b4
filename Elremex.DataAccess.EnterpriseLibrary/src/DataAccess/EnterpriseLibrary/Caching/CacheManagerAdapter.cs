namespace Elremex.DataAccess.EnterpriseLibrary.Caching
{
  using System;
  using Microsoft.Practices.EnterpriseLibrary.Caching;

  /// <summary>
  /// Provides a simple abstraction over Enterprise Library Caching Manager.
  /// </summary>
  /// <remarks>This class is here to be able to inject the cache management dependencies into objects.</remarks>
  public class CacheManagerAdapter : ICacheManager
  {
    /// <summary>
    /// Primary keys never reach the cache directly; every member turns them into a string first, so
    /// all lookups depend on GetStringKey giving equal strings for equal keys.
    /// </summary>
    private CacheManager _Cache;

    /// <summary>
    /// Initializes a new instance of the <see cref="CacheManagerAdapter"/> class.
    /// </summary>
    /// <param name="cache">
    /// The <see cref="CacheManager"/> used by this <see cref="CacheManagerAdapter"/>. Cannot be null.
    /// </param>
    /// <exception cref="ArgumentNullException">Thrown when <paramref name="cache"/> is null.</exception>
    public CacheManagerAdapter(CacheManager cache)
    {
      if (cache == null) throw new ArgumentNullException("cache");

      _Cache = cache;
    }

    /// <summary>
    /// Occurs when constructing the string key based on the primary key.
    /// </summary>
    public event EventHandler<GeneratingStringKeyEventArgs> GeneratingStringKey;

    /// <summary>
    /// Called to construct the string that will be used as a key in the <see cref="CacheManagerAdapter.Cache"/>.
    /// Override if you want to modify the construction algorithm.
    /// </summary>
    /// <param name="e">
    /// An instance of a <see cref="GeneratingStringKeyEventArgs"/> containing the generated string key.
    /// </param>
    protected virtual void OnGeneratingStringKey(GeneratingStringKeyEventArgs e)
    {
      if (GeneratingStringKey != null)
      {
        GeneratingStringKey(this, e);
      }
    }

    /// <summary>
    /// Constructs the <b>string</b> key based on the domain primary key.
    /// </summary>
    /// <param name="key">
    /// The non-string primary key.
    /// </param>
    /// <returns>
    /// The string key that can be used in a <see cref="CacheManagerAdapter.Cache"/>.
    /// </returns>
    private string GetStringKey(IPrimaryKey key)
    {
      // The event args already hold a default key built from the key's type and value. Handlers
      // may overwrite GeneratedKey, and whatever they leave is used. A handler must give the same
      // string for the same key, or entries added earlier cannot be found.
      GeneratingStringKeyEventArgs e = new GeneratingStringKeyEventArgs(key);

      OnGeneratingStringKey(e);

      return e.GeneratedKey;
    }

    /// <summary>
    /// Adds a <see cref="IDomainEntity"/> instance to the <see cref="CacheManagerAdapter"/> that is either
    /// inserted if it did not exist or replaced by the <see cref="IDomainEntity"/> instance supplied as a parameter
    /// if an instance with the same key already exists.
    /// </summary>
    /// <param name="key">
    /// A <see cref="IPrimaryKey"/> unique identifier for the object being inserted or replaced.
    /// </param>
    /// <param name="value">
    /// The <see cref="IDomainEntity"/> to be inserted or replaced if an object already exists.
    /// </param>
    /// <exception cref="ArgumentNullException">Thrown when <paramref name="key"/> is null.</exception>
    private void Add(string key, IDomainEntity value)
    {
      Cache.Add(key, value);
    }

    #region ICacheManager Members

    /// <summary>
    /// The casts throw InvalidCastException when the key is not an IPrimaryKey or the value is not
    /// an IDomainEntity.
    /// </summary>
    void ICacheManager.Add(object key, object value)
    {
      Add(GetStringKey((IPrimaryKey)key), (IDomainEntity)value);
    }

    /// <summary>
    /// Flush empties the whole underlying CacheManager, including entries this adapter did not add.
    /// </summary>
    void ICacheManager.Clear()
    {
      _Cache.Flush();
    }
    
    bool ICacheManager.ContainsKey(object key)
    {
      return _Cache.Contains(GetStringKey((IPrimaryKey)key));
    }

    bool ICacheManager.Remove(object key)
    {
      string stringKey = GetStringKey((IPrimaryKey)key);

      // Remove returns true only when the entry existed before the call and is gone after it.
      // Removing an absent key returns false.
      bool toRemove = _Cache.Contains(stringKey);

      _Cache.Remove(stringKey);

      return toRemove && !_Cache.Contains(stringKey);
    }

    bool ICacheManager.TryGetValue(object key, out object value)
    {
      object found = _Cache.GetData(GetStringKey((IPrimaryKey)key));

      // A missing or expired entry comes back null. Data that is not an IDomainEntity is also
      // reported as not found; value is null in both cases.
      if (found is IDomainEntity)
      {
        value = found;
      }
      else
      {
        value = null;
      }

      return (value != null);
    }

    object ICacheManager.this[object key]
    {
      // Unlike TryGetValue, the indexer returns whatever is stored, with no type check, and null
      // when the key is absent.
      get { return _Cache.GetData(GetStringKey((IPrimaryKey)key)); }
    }

    #endregion

    /// <summary>
    /// Gets the <see cref="CacheManager"/>.
    /// </summary>
    protected CacheManager Cache
    {
      get { return _Cache; }
    }
  }
}
