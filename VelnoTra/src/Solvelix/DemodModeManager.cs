namespace Solvelix
{
    using System;
    using System.Collections.Generic;

    using Solvelix.Products.VelnoTra.Settings;
    using static Solvelix.Products.VelnoTra.Settings.Types;

    using ModulationType = Solvelix.Products.VelnoTra.Settings.Types.ModulationType;

    /// <summary>
    ///  Common mapping of the demodulation types and their respectivce values.
    /// </summary>
    internal static class DemodModeManager
    {
        /// <summary>
        /// A collection of all the demodulation modes.
        /// 
        /// NOTE: This is only used for the code paths of: GetEnum() and GetInt()
        /// </summary>
        private static Dictionary<string, ModulationType> m_all = GetAll();

        /// <summary>
        /// DTU-134 demod modes, and their supported device indexes.
        /// </summary>
        private static ModulationType[] Dtu134
        {
            get
            {
                // A new array is returned on each read, so callers may modify the result without
                // affecting later lookups. The position in this array is what GetIndex returns,
                // not the device index noted beside each entry.
                return new[]
                {
                    ModulationType.VSB8,                    // device index: 0
                    ModulationType.QAM64B,          // device index: 2
                    ModulationType.QAM256B,         // device index: 3
                    ModulationType.NTSC                      // device index: 11
                };
            }
        }

        /// <summary>
        /// DTU-234 demod modes, and their supported device indexes.
        /// </summary>
        private static ModulationType[] Dtu234
        {
            get
            {
                return new[]
                {
                    ModulationType.VSB8,                    // device index: 0
                    ModulationType.QAM64B,          // device index: 2
                    ModulationType.QAM256B,         // device index: 3
                    ModulationType.NTSC                      // device index: 11
                };
            }
        }

        /// <summary>
        /// DTU-235 demod modes, and their supported device indexes.
        /// </summary>
        private static ModulationType[] Dtu235
        {
            get
            {
                return new[]
                {
                    ModulationType.AgileDVBS,     // device index: 12
                    ModulationType.AgileDSS   // device index: 13
                };
            }
        }

        /// <summary>
        /// DTU-236 demod modes, and their supported device indexes.
        /// </summary>
        private static ModulationType[] Dtu236
        {
            get
            {
                return new[]
                {
                    ModulationType.VSB8,                    // device index: 0
                    ModulationType.QAM64B,          // device index: 2
                    ModulationType.QAM256B,         // device index: 3
                    ModulationType.NTSC,                    // device index: 11
                    ModulationType.QAM16A,          // device index: 4
                    ModulationType.QAM32A,          // device index: 5
                    ModulationType.QAM64A,          // device index: 6
                    ModulationType.QAM128A,         // device index: 7
                    ModulationType.QAM256A,         // device index: 8
                    ModulationType.QAM64C,          // device index: 9
                    ModulationType.QAM256C                  // device index: 10
                };
            }
        }

        /// <summary>
        /// Board 1077 (COFDM) broadcast modes, in the order of its settings screen.
        /// </summary>
        private static ModulationType[] Board1077
        {
            get
            {
                return new[]
                {
                    ModulationType.COFDM,
                    ModulationType.PAL
                };
            }
        }

        /// <summary>
        /// Sets the current demod type.
        /// </summary>
        public static DemodType DemodType
        {
            // Write-only; GetIndex reads the stored value. Until it is set, the field holds the
            // DemodType default, which falls to the -1 branch unless that default is one of the
            // listed cases.
            set { m_deviceType = value; }
        }

        /// <summary>
        /// Returns a dictionary containing all the modes and their corresponding
        /// <see cref="ModulationType"/> enum type.
        /// </summary>
        private static Dictionary<string, ModulationType> GetAll()
        {
            Dictionary<string, ModulationType> ret = new Dictionary<string, ModulationType>();

            ModulationType[] temp = (ModulationType[])Enum.GetValues(typeof(ModulationType));
            foreach (ModulationType type in temp)
            {
                // Keys are display descriptions, so GetEnum and GetInt expect description text,
                // not enum names.
                ret.Add(Tools.GetEnumDescription(type), type);
            }

            return ret;
        }

        /// <summary>
        /// Returns the string rep for a modulation type.
        /// </summary>
        /// <param name="type">A modulation type</param>
        /// <returns>The corresponding string</returns>
        public static String GetName(ModulationType type)
        {
            return Tools.GetEnumDescription(type);
        }

        /// <summary>
        /// Returns the enumn value for a given modulation mode.
        /// </summary>
        /// <param name="name">The string mode to match.</param>
        /// <returns>Corresponding <see cref="ModulationType"/></returns>
        public static ModulationType GetEnum(String name)
        {
            // A null name throws here. An empty name maps to None, and any other unknown name
            // throws KeyNotFoundException from the dictionary.
            if (name.Length < 1)
            {
                return ModulationType.None;
            }

            return m_all[name];
        }

        /// <summary>
        /// Gets the underlying integer value for a component.
        /// </summary>
        public static int GetInt(String name)
        {
            // Unlike GetEnum there is no empty-string guard, so an empty or unknown name throws.
            return (int)m_all[name];
        }

        /// <summary>
        /// Performs a search for the demodulation mode.
        /// </summary>
        private static int arrayLookup(ModulationType[] array, Solvelix.Products.VelnoTra.Settings.Types.ModulationType value)
        {
            // Linear search is acceptable because each array holds at most eleven entries.
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] == value)
                {
                    return i;
                }
            }
            // A mode that is unsupported returns 0, which is the same result as a match at
            // position 0, for example None on the DTU-134.
            return 0;   // Return the first index if its not supported for that device type
        }

        /// <summary>
        /// Returns the device index of a given modulation type.
        /// </summary>
        /// <param name="modType">The modulation type to search for.</param>
        public static int GetIndex(ModulationType modType)
        {
            // Returns the position within the current device's list, or -1 when the device type is
            // not one of the listed ones.
            ModulationType[] modes = ModesFor(DemodModeManager.m_deviceType);
            return modes == null ? -1 : arrayLookup(modes, modType);
        }

        /// <summary>
        /// Returns whether or not the modulation type is an annex a mode.
        /// </summary>
        /// <param name="modType">The modulation type to search for.</param>
        public static bool IsQamA(ModulationType modType)
        {
            switch (modType)
            {
                case ModulationType.QAM16A:
                case ModulationType.QAM32A:
                case ModulationType.QAM64A:
                case ModulationType.QAM128A:
                case ModulationType.QAM256A:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns an array of <see cref="ModulationType"/>, containing all the supported
        /// modulation modes for a given device type.
        /// </summary>
        /// <param name="type">A device type</param>
        public static ModulationType[] GetAvailableModTypes(DemodType type)
        {
            ModulationType[] modes = ModesFor(type);
            if (modes == null)
            {
                // Callers must handle null for unlisted device types.
                Console.Out.WriteLine("Returning null");
            }
            return modes;
        }

        /// <summary>
        /// The mode list of a device type, or null for an unlisted one.
        /// </summary>
        private static ModulationType[] ModesFor(DemodType type)
        {
            switch (type)
            {
                case DemodType.DTA134:
                    return Dtu134;
                case DemodType.DTU234:
                    return Dtu234;
                case DemodType.DTU235:
                    return Dtu235;
                case DemodType.DTU237:       // Fall through
                case DemodType.DTU236:
                case DemodType.DTU236A:
                    return Dtu236;
                case DemodType.Board1077:
                    return Board1077;
                default:
                    return null;
            }
        }

        // private declarations
        private static DemodType m_deviceType;
    }
}
