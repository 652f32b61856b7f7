/*
 * Tests MarkerController against a quiet simulated HG and a table whose cells encode their own
 * indices, so an expected limit can be read off by arithmetic. xUnit builds a new instance for
 * each test, so every test starts with a fresh uplink, HG and controller. Registers reads the
 * eight marker registers in a fixed order, which lets a whole HG state be compared in one
 * assertion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using Agilent.BasebandStudio.N5103.CommonUtilities;
using Agilent.BasebandStudio.N5103.Hardware;
using Agilent.BasebandStudio.N5103.Marker;
using Agilent.BasebandStudio.N5103.Uplink;
using Xunit;

namespace Agilent.BasebandStudio.N5103.Tests
{
  public class MarkerControllerTests
  {
    /// <summary>
    /// The field initializers have already run, so _uplink and _hg exist here; SetHardwareSystem
    /// sends the controller's writes to _hg.
    /// </summary>
    public MarkerControllerTests()
    {
      _controller = new MarkerController(_uplink, BuildTable());
      _controller.SetHardwareSystem(_hg);
    }

    [Fact]
    public void Marker1SettingsAreStoredAndWrittenToTheHg()
    {
      // A lambda lets the same four writes run again after the HG has been swapped.
      Action setMarker1 = () =>
      {
        _controller.Marker1Mode = MarkerModeType.LEVEL;
        _controller.Marker1Event = MarkerEventType.TRIGGER_1;
        _controller.Marker1Offset = 12;
        _controller.Marker1Polarity = PolarityType.NEG;
      };
      setMarker1();

      MarkerModel m = (MarkerModel)_controller.ControllerModel;
      Assert.Equal(new object[] { MarkerModeType.LEVEL, MarkerEventType.TRIGGER_1, (UInt32)12, PolarityType.NEG },
                   new object[] { m.Marker1Mode, m.Marker1Event, m.Marker1Offset, m.Marker1Polarity });
      // Order is mode, select, delay and polarity, each for marker 1 then marker 2; the marker 2
      // entries stay at their defaults.
      Assert.Equal(new object[] { MarkerModeType.LEVEL, MarkerModeType.PULSE, MarkerEventType.TRIGGER_1, MarkerEventType.DL_PACKET,
                                  (UInt32)12, (UInt32)0, PolarityType.NEG, PolarityType.POS }, Registers(_hg));

      // Setting the same values again writes nothing, so a fresh HG keeps its defaults.
      HgSimulated fresh = new HgSimulated(false);
      _controller.SetHardwareSystem(fresh);
      setMarker1();
      Assert.Equal(Registers(new HgSimulated(false)), Registers(fresh));
    }

    [Fact]
    public void Marker2SettingsAreStoredAndWrittenToTheHg()
    {
      Action setMarker2 = () =>
      {
        _controller.Marker2Mode = MarkerModeType.LEVEL;
        _controller.Marker2Event = MarkerEventType.TRIGGER_1;
        _controller.Marker2Offset = 112;
        _controller.Marker2Polarity = PolarityType.NEG;
      };
      setMarker2();

      MarkerModel m = (MarkerModel)_controller.ControllerModel;
      Assert.Equal(new object[] { MarkerModeType.LEVEL, MarkerEventType.TRIGGER_1, (UInt32)112, PolarityType.NEG },
                   new object[] { m.Marker2Mode, m.Marker2Event, m.Marker2Offset, m.Marker2Polarity });
      Assert.Equal(new object[] { MarkerModeType.PULSE, MarkerModeType.LEVEL, MarkerEventType.DL_PACKET, MarkerEventType.TRIGGER_1,
                                  (UInt32)0, (UInt32)112, PolarityType.POS, PolarityType.NEG }, Registers(_hg));

      HgSimulated fresh = new HgSimulated(false);
      // As for marker 1, repeating the stored values must leave a fresh HG at its defaults.
      _controller.SetHardwareSystem(fresh);
      setMarker2();
      Assert.Equal(Registers(new HgSimulated(false)), Registers(fresh));
    }

    [Fact]
    public void ChangesAreRefusedWhilePlayingWithUplinkInOperationOrDuringACAndMReceive()
    {
      // Each value differs from the default, so an accepted change would show in IsDirty or in the
      // registers.
      Action[] changes =
      {
        () => _controller.Marker1Mode = MarkerModeType.LEVEL,
        () => _controller.Marker1Event = MarkerEventType.DL_RLC,
        () => _controller.Marker1Offset = 5,
        () => _controller.Marker1Polarity = PolarityType.NEG,
        () => _controller.Marker2Mode = MarkerModeType.LEVEL,
        () => _controller.Marker2Event = MarkerEventType.TRIGGER_2,
        () => _controller.Marker2Offset = 105,
        () => _controller.Marker2Polarity = PolarityType.NEG
      };
      // The refusal needs both conditions: playing and uplink in operation.
      _controller.Start();
      _uplink.OperatingState = true;
      foreach (Action change in changes)
      {
        Assert.Throws<ApplicationException>(change);
      }
      // IsDirty still false shows that each change was refused before the model was written.
      Assert.False(_controller.ControllerModel.IsDirty);
      Assert.Equal(Registers(new HgSimulated(false)), Registers(_hg));

      // With the uplink out of operation, the same kind of change passes even while playing.
      _uplink.OperatingState = false;
      _controller.Marker1Mode = MarkerModeType.LEVEL;

      _uplink.OperatingState = true;
      // After Stop, a change passes even though the uplink is still in operation.
      _controller.Stop();
      _controller.Marker1Mode = MarkerModeType.PULSE;

      // A C&M receive blocks changes whatever the play state, until the matching false notice.
      _controller.OnCAndMReceiveActiveChanged(this, new CAndMReceiveActiveChangedEventArgs(true));
      Assert.Throws<ApplicationException>(() => _controller.Marker1Mode = MarkerModeType.LEVEL);
      _controller.OnCAndMReceiveActiveChanged(this, new CAndMReceiveActiveChangedEventArgs(false));
      _controller.Marker1Mode = MarkerModeType.LEVEL;
      Assert.Equal(MarkerModeType.LEVEL, _hg.MarkerMode1);
    }

    [Fact]
    public void DelayLimitsFollowTheLinkMarkerAndEvent()
    {
      // Selects sfp index 1 and rate index 2 in the table.
      _hg.LinkSfp = SfpType.SFP_2;
      _hg.LinkRate = LinkRateType.RATE_4X;

      // CM_PACKET reads column 4, the one after TRIGGER_2's.
      _controller.Marker2Event = MarkerEventType.CM_PACKET;
      // Marker 2 is index 1, Max is limit 1 and CM_PACKET is column 4: 10000 + 2000 + 100 + 10 + 4
      // = 12114.
      Assert.Equal((UInt32)12114, _controller.GetMaxLimitOffset(1));
      // The Offset row is limit 2, giving 12114 + 10 = 12124.
      Assert.Equal((UInt32)12124, _controller.GetOffsetUncertainty(1));
      ArgumentOutOfRangeException tooLong = Assert.Throws<ArgumentOutOfRangeException>(() => _controller.Marker2Offset = 12115);
      Assert.StartsWith("Marker offset must be in the range of [0,12114]", tooLong.Message);

      _controller.Marker1Event = MarkerEventType.TRIGGER_2;
      // TRIGGER_2 is column 3 for marker index 0: 10000 + 2000 + 0 + 10 + 3 = 12013.
      Assert.Equal((UInt32)12013, _controller.GetMaxLimitOffset(0));
      // A delay exactly at the maximum is accepted.
      _controller.Marker1Offset = 12013;

      // A smaller maximum for the new event lowers the stored delay and writes it.
      _controller.Marker1Event = MarkerEventType.DL_PACKET;
      // DL_PACKET is column 0, with a maximum of 12010, so the stored 12013 drops to 12010.
      Assert.Equal((UInt32)12010, _controller.Marker1Offset);
      Assert.Equal((UInt32)12010, _hg.MarkerDelay1);
    }

    [Fact]
    public void WritesGoToTheHgThatWasSetLast()
    {
      HgSimulated second = new HgSimulated(false);
      _controller.SetHardwareSystem(second);
      _controller.Marker1Polarity = PolarityType.NEG;
      // Only the HG set last gets the write; the first one keeps its default POS.
      Assert.Equal(PolarityType.NEG, second.MarkerPolarity1);
      Assert.Equal(PolarityType.POS, _hg.MarkerPolarity1);
    }

    [Fact]
    public void SavedSettingsLoadIntoTheControllerAndReachTheHg()
    {
      MarkerModel saved = new MarkerModel();
      saved.Marker1Mode = MarkerModeType.LEVEL;
      saved.Marker1Event = MarkerEventType.TRIGGER_1;
      saved.Marker1Offset = 7;
      saved.Marker1Polarity = PolarityType.NEG;
      saved.Marker2Mode = MarkerModeType.LEVEL;
      saved.Marker2Event = MarkerEventType.CM_PACKET;
      saved.Marker2Offset = 9;
      saved.Marker2Polarity = PolarityType.NEG;
      XmlSerializer serializer = new XmlSerializer(typeof(MarkerModel));
      StringWriter xml = new StringWriter();
      serializer.Serialize(xml, saved);

      // Elements appear in property order, and IsDirty is absent because it is XmlIgnore.
      Assert.Equal(new[] { "Marker1Mode", "Marker1Event", "Marker1Offset", "Marker1Polarity",
                           "Marker2Mode", "Marker2Event", "Marker2Offset", "Marker2Polarity" },
                   XDocument.Parse(xml.ToString()).Root.Elements().Select(e => e.Name.LocalName));

      MarkerModel loaded = (MarkerModel)serializer.Deserialize(new StringReader(xml.ToString()));
      List<ModelEventArgs> notices = new List<ModelEventArgs>();
      // The handler is attached before Copy so that it counts every notice Copy raises.
      _controller.ControllerModel.ModelChanged += (sender, e) => notices.Add(e);
      _controller.ControllerModel.Copy(loaded);
      // Copy is expected to raise exactly one ChangeMarker notice for all eight settings and to
      // leave IsDirty false.
      Assert.Equal(EventType.ChangeMarker, Assert.Single(notices).Type);
      Assert.False(_controller.ControllerModel.IsDirty);

      // The values reach the HG only with PostLoad, not with Copy.
      _controller.PostLoad();
      Assert.Equal(new object[] { MarkerModeType.LEVEL, MarkerModeType.LEVEL, MarkerEventType.TRIGGER_1, MarkerEventType.CM_PACKET,
                                  (UInt32)7, (UInt32)9, PolarityType.NEG, PolarityType.NEG }, Registers(_hg));
    }

    /// <summary>
    /// Each cell holds 10000 * sfp + 1000 * rate + 100 * marker + 10 * limit + column.
    /// </summary>
    private static UInt32[][][][][] BuildTable()
    {
      // The digits never carry into each other (column < 10, limit < 3), so for example cell
      // [1][2][1][1][4] is 12114.
      return Enumerable.Range(0, 2).Select(sfp =>
             Enumerable.Range(0, 3).Select(rate =>
             Enumerable.Range(0, 2).Select(marker =>
             Enumerable.Range(0, 3).Select(limit =>
             Enumerable.Range(0, 5).Select(column => (UInt32)(10000 * sfp + 1000 * rate + 100 * marker + 10 * limit + column))
             .ToArray()).ToArray()).ToArray()).ToArray()).ToArray();
    }

    /// <summary>
    /// The order matches the expected arrays in the tests above.
    /// </summary>
    private static object[] Registers(HgController hg)
    {
      return new object[] { hg.MarkerMode1, hg.MarkerMode2, hg.MarkerSelect1, hg.MarkerSelect2,
                            hg.MarkerDelay1, hg.MarkerDelay2, hg.MarkerPolarity1, hg.MarkerPolarity2 };
    }

    private UplinkController _uplink = new UplinkController();
    private HgSimulated _hg = new HgSimulated(false);
    private MarkerController _controller;
  }
}
