namespace Solvelix.Products.VelnoTra
{
  /// <summary>
  /// Helper class that handles Display Test Point Mode settings. This is shared between all the 
  /// experiments that can be running at the same time.
  /// </summary>
  public static class TestPointModeManager
  {
    #region Class Members
    private static int m_offset;
    private static bool m_enabled;
    #endregion

    #region Constructors
    /* No constructors; don't want any instances; this is essentially a collection of 
     * class variables and class methods */
    #endregion Constructors

    #region Properties
    /// <summary>
    /// Gets / sets the Test Point Mode Offset (picks up level changes based on TPM setup
    /// i.e. direct to 75 => level add 5.29, direct to 50 => level subtract 1.25).
    /// </summary>
    public static int Offset
    {
      get { return m_offset; }
      // Whole units only. Any fractional TPM correction cannot be stored here.
      set { m_offset = value; }
    }

    /// <summary>
    /// Gets / sets a flag that determines if Test Point Mode is enabled.
    /// </summary>
    public static bool Enabled
    {
      get { return m_enabled; }
      set { m_enabled = value; }
    }
    #endregion

  }
}
