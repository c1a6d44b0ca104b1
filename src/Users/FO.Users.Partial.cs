using System;
using System.Data.Linq;


namespace FO.Users {
  /// <summary>
  /// Kombinací tìchto pøístupových bitù se vytvoøí internì definovaná role
  /// s pøiøazenými právy. Obecná práva k jednotlivým akcím pøíslušných modulù
  /// FO pak lze pøed<b>definovat</b> modifikacemi níže uvedených mapovacích konstant 
  /// </summary>
  [Flags]
  public enum PermissionLevel {
    /// <summary>
    /// The bits combine; Edit is 32, leaving room between the read bits and itself.
    /// </summary>
    None = 0,
    ReadOwnRecords = 1,
    ReadAllRecords = 2,
    Edit = 32
  }

  /// <summary>
  /// Typ uživatele: přihlášení pilota čí operátora
  /// </summary>
  public enum UserType {  
    /// <summary>
    /// No zero member; an unset user type matches neither kind.
    /// </summary>
    Operator = 1,
    AccountOwner = 2    // = Pilot
    }
}
