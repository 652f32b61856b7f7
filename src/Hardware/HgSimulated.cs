/*
 * Stands in for the HG board with plain fields behind each marker register. Each marker setter
 * stores its value, then calls LogWrite, which prints only if the constructor asked for it. Before
 * any write, a getter returns the field default: PULSE, POS, DL_PACKET or 0. LinkSfp and LinkRate
 * are plain auto-properties that are never logged; setting them changes which table cells the
 * delay limits come from.
 */
using System;

namespace Agilent.BasebandStudio.N5103.Hardware
{
  /// <summary>
  /// The simulated HG used when no board is present: it keeps the last value written to each
  /// register and, when asked, prints each marker write.
  /// </summary>
  public class HgSimulated:HgController
  {
    /// <summary>
    /// The flag is fixed for the object's lifetime; the tests pass false to keep their output
    /// quiet.
    /// </summary>
    public HgSimulated(bool logWrites)
    {
      _logWrites = logWrites;
    }

    public override MarkerModeType MarkerMode1
    {
      get
      {
        return _markerMode1;
      }
      set
      {
        // The value is stored before logging, and every write logs, even an unchanged value. Any
        // skipping of repeated writes must therefore happen in the caller.
        _markerMode1 = value;
        LogWrite(nameof(MarkerMode1), value);
      }
    }

    public override MarkerModeType MarkerMode2
    {
      get
      {
        return _markerMode2;
      }
      set
      {
        _markerMode2 = value;
        LogWrite(nameof(MarkerMode2), value);
      }
    }

    public override MarkerEventType MarkerSelect1
    {
      get
      {
        return _markerSelect1;
      }
      set
      {
        _markerSelect1 = value;
        LogWrite(nameof(MarkerSelect1), value);
      }
    }

    public override MarkerEventType MarkerSelect2
    {
      get
      {
        return _markerSelect2;
      }
      set
      {
        _markerSelect2 = value;
        LogWrite(nameof(MarkerSelect2), value);
      }
    }

    public override UInt32 MarkerDelay1
    {
      get
      {
        return _markerDelay1;
      }
      set
      {
        _markerDelay1 = value;
        LogWrite(nameof(MarkerDelay1), value);
      }
    }

    public override UInt32 MarkerDelay2
    {
      get
      {
        return _markerDelay2;
      }
      set
      {
        _markerDelay2 = value;
        LogWrite(nameof(MarkerDelay2), value);
      }
    }

    public override PolarityType MarkerPolarity1
    {
      get
      {
        return _markerPolarity1;
      }
      set
      {
        _markerPolarity1 = value;
        LogWrite(nameof(MarkerPolarity1), value);
      }
    }

    public override PolarityType MarkerPolarity2
    {
      get
      {
        return _markerPolarity2;
      }
      set
      {
        _markerPolarity2 = value;
        LogWrite(nameof(MarkerPolarity2), value);
      }
    }

    /// <summary>
    /// As table indices, SFP_1 and RATE_1X are both 0; the tests set SFP_2 and RATE_4X to reach the
    /// cells for sfp 1 and rate 2.
    /// </summary>
    public override SfpType LinkSfp { get; set; } = SfpType.SFP_1;
    public override LinkRateType LinkRate { get; set; } = LinkRateType.RATE_1X;

    /// <summary>
    /// Prints what would have reached the board.
    /// </summary>
    private void LogWrite(string property, object value)
    {
      if (_logWrites)
      {
        // Enums print by name, so a line reads like "HG MarkerPolarity1 = NEG" and a delay like
        // "HG MarkerDelay1 = 250".
        Console.WriteLine("HG " + property + " = " + value);
      }
    }

    /// <summary>
    /// Each field starts at its type's zero value, which is the first member of each enum.
    /// </summary>
    private MarkerModeType _markerMode1;
    private MarkerModeType _markerMode2;
    private MarkerEventType _markerSelect1;
    private MarkerEventType _markerSelect2;
    private UInt32 _markerDelay1;
    private UInt32 _markerDelay2;
    private PolarityType _markerPolarity1;
    private PolarityType _markerPolarity2;
    private bool _logWrites;
  }
}
