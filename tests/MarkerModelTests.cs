/*
 * Checks that every MarkerModel setter raises ModelChanged with the MarkerParam of that setting
 * and marks the model dirty, and that the assembly carries the application version.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Agilent.BasebandStudio.N5103.Hardware;
using Agilent.BasebandStudio.N5103.Marker;
using Xunit;

namespace Agilent.BasebandStudio.N5103.Tests
{
  public class MarkerModelTests
  {
    [Fact]
    public void EachWriteMarksTheModelDirtyAndNamesItsSetting()
    {
      MarkerModel m = new MarkerModel();
      List<MarkerParam> notices = new List<MarkerParam>();
      m.ModelChanged += (sender, e) => notices.Add(((MarkerEventArgs)e).Param);

      // PULSE is already the default, yet the test expects a notice and IsDirty.
      m.Marker1Mode = MarkerModeType.PULSE;
      Assert.True(m.IsDirty);
      m.Marker1Event = MarkerEventType.DL_PACKET;
      m.Marker1Offset = 0;
      m.Marker1Polarity = PolarityType.POS;
      m.Marker2Mode = MarkerModeType.PULSE;
      m.Marker2Event = MarkerEventType.DL_RLC;
      m.Marker2Offset = 0;
      m.Marker2Polarity = PolarityType.POS;
      Assert.Equal(new[] { MarkerParam.MARKER_1_MODE, MarkerParam.MARKER_1_EVENT, MarkerParam.MARKER_1_OFFSET, MarkerParam.MARKER_1_POLARITY,
                           MarkerParam.MARKER_2_MODE, MarkerParam.MARKER_2_EVENT, MarkerParam.MARKER_2_OFFSET, MarkerParam.MARKER_2_POLARITY },
                   notices);
    }

    [Fact]
    public void TheAssemblyCarriesTheAppVersion()
    {
      // AssemblyVersion and AssemblyFileVersion both take AppVersion.Version, so the two checks
      // must agree.
      Assert.Equal(new Version(1, 3, 6, 0), typeof(MarkerModel).Assembly.GetName().Version);
      Assert.Equal("1.3.6.0", FileVersionInfo.GetVersionInfo(typeof(MarkerModel).Assembly.Location).FileVersion);
    }
  }
}
