/*
 * Keeps the GUI's window state, location and size, log path, test point mode switch and offset,
 * and a table of modulation type preferences, and saves or loads them as ClientSettings.xml in the
 * settings directory. The table is a Hashtable, which XmlSerializer cannot write. Serialize
 * therefore first copies it into the public modtypes array, and Deserialize rebuilds it from that
 * array after reading. Deserialize returns null when the path cannot be formed, the file is
 * absent, or its content fails to parse.
 */
using System;
using System.Drawing;
using System.IO;
using System.Collections;
using System.Xml.Serialization;
using System.Windows.Forms;

using Solvelix.Products.VelnoTra.Settings;

namespace Solvelix.Products.VelnoTra
{
  /// <summary>
  /// This class will be saved to/loaded from an XML file and will contain the VelnoTra GUI settings.
  /// All attributes must be public so they may be serialized.
  /// </summary>
  public class ClientSettings
  {
    // attributes for serialization of settings
    public KeyPair[] modtypes;
    private FormWindowState windowState;
    private Point windowLocation;
    private Size windowSize;
    private string logPath;

    // adding for PR1550 - modulation type user preference
    private Hashtable m_modulationTypes;

    // adding for RFXPAND
    private bool testPointModeEnable;
    private int testPointModeOffset;

    public FormWindowState WindowState
    {
      set
      {
        windowState = value;
      }
      get
      {
        return windowState;
      }
    }
    public Point WindowLocation
    {
      set
      {
        windowLocation = value;
      }
      get
      {
        return windowLocation;
      }
    }
    public Size WindowSize
    {
      set
      {
        windowSize = value;
      }
      get
      {
        return windowSize;
      }
    }
    public string LogPath
    {
      set
      {
        logPath = value;
      }
      get
      {
        return logPath;
      }
    }

    public bool TestPointModeEnabled
    {
      set
      {
        testPointModeEnable = value;
      }
      get
      {
        return testPointModeEnable;
      }
    }

    public int TestPointOffset
    {
      set
      {
        testPointModeOffset = value;
      }
      get
      {
        return testPointModeOffset;
      }
    }

    #region class KeyPair
    /// <summary>
    /// Holds one key and value of the modulation type table in a form XmlSerializer can write,
    /// which needs public read/write properties and the parameterless constructor below.
    /// </summary>
    public class KeyPair
    {
      private string m_key;
      private object m_value;

      public string Key
      {
        get
        {
          return m_key;
        }
        set
        {
          m_key = value;
        }
      }
      public object Value
      {
        get
        {
          return m_value;
        }
        set
        {
          m_value = value;
        }
      }

      public KeyPair()
      {}
      public KeyPair(string key, object value)
      {
        m_key = key;
        m_value = value;
      }
    }
    #endregion

    // PR1550 Modulation Type User Preference
    [XmlIgnore]
    public Hashtable ModulationTypes
    {
      get
      {
        return m_modulationTypes;
      }
    }
    /// <summary>
    /// Replaces the table by reference. The new table reaches the file only when Serialize next
    /// copies it into modtypes.
    /// </summary>
    public void SetModulationTypes(Hashtable modulationTypes)
    {
      m_modulationTypes = modulationTypes;
    }

    public ClientSettings()
    {
    }

    public static void Serialize(ClientSettings cs)
    {
      int index = 0;

      // When no table is set, modtypes keeps whatever it already holds, such as entries read
      // earlier by Deserialize.
      if (cs.m_modulationTypes != null)
      {
        cs.modtypes = new KeyPair[cs.m_modulationTypes.Count];
        foreach (DictionaryEntry entry in cs.m_modulationTypes)
        {
          // Keys are stored in their string form, so a key that is not a string comes back from
          // Deserialize as a string; for example, an integer key 3 returns as "3".
          cs.modtypes[index++] = new KeyPair(entry.Key.ToString(), entry.Value);
        }
      }
      XmlSerializer xs = new XmlSerializer(typeof(ClientSettings));
      {
        // The path is built with the same backslash separator that Deserialize reads from.
        TextWriter wr = new StreamWriter(SettingsManager.SettingsDirectory + @"\ClientSettings.xml");
        xs.Serialize(wr, cs);
        wr.Close();
      }
    }

    public static ClientSettings Deserialize()
    {
      ClientSettings cs = null;
      FileInfo file = null;

      // Each path error is only written to the console; file then stays null and the method
      // returns null.
      try
      {
        file = new FileInfo(SettingsManager.SettingsDirectory + @"\ClientSettings.xml");
      }
      catch (System.ArgumentNullException ex)
      {
        System.Console.WriteLine(ex.Message);
      }
      catch (System.Security.SecurityException ex)
      {
        System.Console.WriteLine(ex.Message);
      }
      catch (System.ArgumentException ex)
      {
        System.Console.WriteLine(ex.Message);
      }
      catch (System.UnauthorizedAccessException ex)
      {
        System.Console.WriteLine(ex.Message);
      }
      catch (System.IO.PathTooLongException ex)
      {
        System.Console.WriteLine(ex.Message);
      }
      catch (System.NotSupportedException ex)
      {
        System.Console.WriteLine(ex.Message);
      }

      if (file != null && file.Exists)
      {
        XmlSerializer xs = new XmlSerializer(typeof(ClientSettings));
        TextReader tr = null;

        try
        {
          tr = new StreamReader(file.FullName);
          // On a parse failure, InvalidOperationException is caught below, cs stays null, and null
          // is returned after the message box.
          cs = (ClientSettings) xs.Deserialize(tr);
          tr.Close();
        }
        catch (System.InvalidOperationException ex)
        {
          tr.Close();
          MessageBox.Show(String.Format(Types.VelnoTraCulture, "{0}\n\nIn file: {1}\n\nThe file cannot be loaded, resetting to defaults.", ex.Message, file.FullName),
                          "Error loading defaults",
                          MessageBoxButtons.OK,
                          MessageBoxIcon.None,
                          MessageBoxDefaultButton.Button1,
                          MessageBoxOptions.DefaultDesktopOnly);
        }

        // PR1550 Modulation Type User Preference
        if (cs != null)
          if (cs.modtypes != null)
          {
            cs.m_modulationTypes = new Hashtable();
            foreach (KeyPair modtype in cs.modtypes)
            {
              // Because this assigns through the indexer, a repeated key keeps the value of its
              // last entry instead of throwing.
              cs.m_modulationTypes[modtype.Key.ToString()] = modtype.Value;
            }
          }
      }
      return cs;
    }
  }
}
