using System;

namespace Agilent.BasebandStudio.N5103.Hardware
{
  /// <summary>
  /// The registers of the hardware generator (HG) board as the program sees them.
  /// </summary>
  public abstract class HgController
  {
    public abstract MarkerModeType MarkerMode1 { get; set; }
    public abstract MarkerModeType MarkerMode2 { get; set; }
    public abstract MarkerEventType MarkerSelect1 { get; set; }
    public abstract MarkerEventType MarkerSelect2 { get; set; }
    public abstract UInt32 MarkerDelay1 { get; set; }
    public abstract UInt32 MarkerDelay2 { get; set; }
    public abstract PolarityType MarkerPolarity1 { get; set; }
    public abstract PolarityType MarkerPolarity2 { get; set; }

    /// <summary>
    /// The link in use, which selects the delay limits of the markers.
    /// </summary>
    public abstract SfpType LinkSfp { get; set; }
    public abstract LinkRateType LinkRate { get; set; }
  }
}
