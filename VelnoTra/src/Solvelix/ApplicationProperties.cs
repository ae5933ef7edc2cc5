/*
 * Returns a label for how finished this build is, computed once and cached in a static field. The
 * value comes from the first ExtraversionInformationAttribute on the assembly that holds the entry
 * point's type, and falls back to "Final" when none is found.
 */
using System;
using System.Reflection;

namespace Solvelix {
  public static class ApplicationProperties {
    private static string extraVersionInformation;

    /// <summary>
    /// Extraversion information (meaning, to what extend this version is "finished").
    /// </summary>
    public static string ExtraversionInformation {
      get {
        // Null means "not yet computed"; after the first call the field always holds a non-null
        // value, so the lookup runs once.
        if (extraVersionInformation == null) {
          Type reflectedType = null;
          Assembly entryAssembly = Assembly.GetEntryAssembly();
          if (entryAssembly != null) {
            reflectedType = entryAssembly.EntryPoint.ReflectedType;
          }

          if (reflectedType != null) {
            object[] attributes = reflectedType.Module.Assembly
              .GetCustomAttributes(typeof(Solvelix.Reflection.ExtraversionInformationAttribute),
                                   false);
            if (attributes != null && attributes.Length > 0) {
              extraVersionInformation =
                ((Solvelix.Reflection.ExtraversionInformationAttribute)attributes[0])
                .ExtraversionInformation;
            }
          }

          // Also covers an attribute whose value is null, so callers never receive null.
          if (extraVersionInformation == null) {
            extraVersionInformation = "Final";
          }
        }
        return extraVersionInformation;
      }
    }
  }
}
