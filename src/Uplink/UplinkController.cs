namespace Agilent.BasebandStudio.N5103.Uplink
{
  /// <summary>
  /// The state of the uplink part of the program that the marker part reads.
  /// </summary>
  public class UplinkController
  {
    /// <summary>
    /// True while the uplink is in operation (capturing).
    /// </summary>
    public bool OperatingState { get; set; }
  }
}
