namespace Agilent.BasebandStudio.N5103.Hardware
{
  /// <summary>
  /// Output mode of a marker.
  /// </summary>
  public enum MarkerModeType
  {
    PULSE,
    LEVEL
  }

  /// <summary>
  /// Output polarity of a marker.
  /// </summary>
  public enum PolarityType
  {
    POS,
    NEG
  }

  /// <summary>
  /// The event a marker follows, as the HG's marker select code. Code 4 is reserved and has no
  /// column in the correction table, so events above TRIGGER_2 sit one column lower there.
  /// </summary>
  public enum MarkerEventType
  {
    DL_PACKET = 0,
    DL_RLC = 1,
    TRIGGER_1 = 2,
    TRIGGER_2 = 3,
    CM_PACKET = 5
  }

  /// <summary>
  /// Kind of value in the correction table: minimum delay, maximum delay and delay uncertainty.
  /// </summary>
  public enum Limits
  {
    Min,
    Max,
    Offset
  }

  /// <summary>
  /// The SFP port of the link the HG uses.
  /// </summary>
  public enum SfpType
  {
    SFP_1,
    SFP_2
  }

  /// <summary>
  /// The rate of the link the HG uses.
  /// </summary>
  public enum LinkRateType
  {
    RATE_1X,
    RATE_2X,
    RATE_4X
  }
}
