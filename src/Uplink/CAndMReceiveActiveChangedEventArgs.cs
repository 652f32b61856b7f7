using System;

namespace Agilent.BasebandStudio.N5103.Uplink
{
  /// <summary>
  /// Tells whether a C&amp;M receive has started or ended.
  /// </summary>
  public class CAndMReceiveActiveChangedEventArgs:EventArgs
  {
    public CAndMReceiveActiveChangedEventArgs(bool isActive)
    {
      _isActive = isActive;
    }

    public bool IsActive()
    {
      return _isActive;
    }

    private bool _isActive;
  }
}
