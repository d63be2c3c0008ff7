namespace ElroLio
{
  /// <summary>
  /// Names of the dBase tables in the old program's directory. File lookups on Windows ignore case,
  /// so upper-case names on disk match these lower-case constants.
  /// </summary>
  internal static class Constants
  {
    /// <summary>Enthält die Kontoinformationen</summary>
    public const string FileNameDebitAccounts = @"eplast.dbf";
    /// <summary>Enthält abgeschlossene Zahlungsaufträge</summary>
    public const string FileNameArchivedPayments = "eparchiv.dbf";
    /// <summary>Enthält noch nicht abgeschlossene Zahlungsaufträge</summary>
    public const string FileNamePendingPayments = @"epopen.dbf";
    /// <summary>Dateiname des vordefinierten Zahlungstextarchivs</summary>
    public const string FileNameBookingTexts = @"epbuch.dbf";
    /// <summary>Datenbankdatei der Empfängerdaten zu ESR Konti</summary>
    public const string FileNameBeneficEsr = @"epesrtn.dbf";
    /// <summary> Datenbankdatei der Empfängerdaten zu indirekten ESR Konti</summary>
    public const string FileNameBeneficIndirect = @"epesrend.dbf";
    /// <summary>Datenbankdatei der Empfängerdaten zu PostFinance Konti</summary>
    public const string FileNameBeneficPO = @"eppkonto.dbf";
    /// <summary>Datenbankdatei der Empfängerdaten zu normalen Zahlungen</summary>
    public const string FileNameBeneficBank = @"epbank.dbf";
    /// <summary> Datenbankdatei der Empfängerdaten zu ISR Zahlungen</summary>
    public const string FileNameBeneficIpi = @"epipi.dbf";
  }
}
