namespace Solvelix.Reflection
{
    #region [using] Directives
    using System;
    using System.Reflection;
    #endregion
    /// <summary>
   /// Attribute to mark an assembly with an extraversion information string.
   /// </summary>
   [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
   public sealed class ExtraversionInformationAttribute : Attribute
   {
      /// <summary>
      /// Set once in the constructor with no setter, so the value cannot change after the attribute
      /// is created.
      /// </summary>
      private string m_extraversionInformation;
      /// <summary>
      /// Create a new instance of this extraversion field.
      /// </summary>
      /// <param name="extraversionInformation">An inital value for this extraversion field.</param>
      public ExtraversionInformationAttribute(string extraversionInformation)
      {
         // Stored as given; a null argument is kept as null.
         m_extraversionInformation = extraversionInformation;
      }

      /// <summary>
      /// Gets the extraversion information for this assembly
      /// </summary>
      public string ExtraversionInformation
      {
         get { return m_extraversionInformation; }
      }
   }
}
