namespace FO.Module_Statistics {
  #region StatisticsBooksGroupBy Partial
  /// <summary>
  /// What dimension will be used during generation of books (e.g. by airplanes, by pilots, ...
  /// </summary>
  public enum StatisticsBooksGroupKind { 
    /// <summary>
    /// No zero member; an unset grouping matches no dimension.
    /// </summary>
    ByAirplanes = 1,
    ByPeople = 2,
    ByFirstMember = 3,
    BySecondMember = 4
  };

  #endregion
}
