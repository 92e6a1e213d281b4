namespace Elremex.DataAccess.EnterpriseLibrary.Caching
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.Globalization;

  /// <summary>
  /// Provides a custom EventArgs for the CacheManagerAdapter's GeneratingStringKey event.
  /// </summary>
  public sealed class GeneratingStringKeyEventArgs : EventArgs
  {
    /// <summary>
    /// Left as a public field so GeneratingStringKey handlers can overwrite it.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
    public string GeneratedKey;
    private IPrimaryKey _Key;

    /// <summary>
    /// Initializes a new instance of the <see cref="GeneratingStringKeyEventArgs"/> class.
    /// </summary>
    /// <param name="key">
    /// The <see cref="IPrimaryKey"/> to be used.
    /// </param>
    public GeneratingStringKeyEventArgs(IPrimaryKey key)
    {
      _Key = key;

      // For a key of type Ns.OrderKey with Value 42, the result is "Ns.OrderKey_42". The invariant
      // culture keeps the string the same under any thread culture, and a null key throws here.
      GeneratedKey = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", key.GetType(), key.Value);
    }

    /// <summary>
    /// Gets the <see cref="IPrimaryKey"/> being used to generate
    /// a string version of the primary key.
    /// </summary>
    public IPrimaryKey Key
    {
      get { return _Key; }
    }
  }
}
