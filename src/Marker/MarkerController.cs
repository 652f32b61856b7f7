using System;
using Agilent.BasebandStudio.N5103.CommonUtilities;
using Agilent.BasebandStudio.N5103.Hardware;
using Agilent.BasebandStudio.N5103.Uplink;

namespace Agilent.BasebandStudio.N5103.Marker
{
  /// <summary>
  /// Holds two marker outputs and sends each accepted change straight to the hardware controller.
  /// </summary>
  public class MarkerController:Controller
  {
    /// <summary>
    /// The correction table supplies the maximum delay and uncertainty for each link, marker and
    /// event.
    /// </summary>
    public MarkerController(UplinkController uc,
                            UInt32[][][][][] correctionTable)
    {
      _m = new MarkerModel();
      ControllerModel = _m;
      _uplinkController = uc;
      _markerOffsetLookup = correctionTable;
    }

    public void Start()
    {
      _isPlaying = true;
    }

    public void Stop()
    {
      _isPlaying = false;
    }

    /// <summary>
    /// Only the receive flag is stored here; it is checked by every setter.
    /// </summary>
    public void OnCAndMReceiveActiveChanged(object sender,
                                            CAndMReceiveActiveChangedEventArgs ea)
    {
      _isCMCapturing = ea.IsActive();
    }

    /// <summary>
    /// Replaces the simulated controller that is used until a real one is set.
    /// </summary>
    public void SetHardwareSystem(HgController c)
    {
      _hgController = c;
    }

    /// <summary>
    /// Pushes every stored marker setting to the hardware, with no lock or range checks, after a
    /// model has been loaded.
    /// </summary>
    public override void PostLoad()
    {
      // Each mode is written before its event and the event before its delay, the same order the
      // event setter uses.
      SendMarker1Mode();
      SendMarker1Event();
      SendMarker1Offset();
      SendMarker1Polarity();
      SendMarker2Mode();
      SendMarker2Event();
      SendMarker2Offset();
      SendMarker2Polarity();
    }

    /// <summary>
    /// Marker1 output mode
    /// </summary>
    public MarkerModeType Marker1Mode
    {
      get
      {
        return _m.Marker1Mode;
      }
      set
      {
        // The value must differ before the lock check, so reapplying the same mode never throws.
        if (value != _m.Marker1Mode)
        {
          // Changes are refused only while playing with the uplink in operation, or during a C&M
          // receive; either alone is enough to refuse.
          if ((_isPlaying && _uplinkController.OperatingState) ||
               _isCMCapturing)
          {
            throw new ApplicationException("Cannot change the marker mode during a uplink capture or a C&M receive");
          }
          _m.Marker1Mode = value;
          SendMarker1Mode();
        }
      }
    }

    private void SendMarker1Mode()
    {
      _hgController.MarkerMode1 = _m.Marker1Mode;
    }

    /// <summary>
    /// Marker1 event
    /// </summary>
    public MarkerEventType Marker1Event
    {
      get
      {
        return _m.Marker1Event;
      }
      set
      {
        if (value != _m.Marker1Event)
        {
          if ((_isPlaying && _uplinkController.OperatingState) ||
               _isCMCapturing)
          {
            throw new ApplicationException("Cannot change the marker event type during a uplink capture or a C&M receive");
          }
          _m.Marker1Event = value;
          // Always check for offset max to not exceed in case event changed.
          if (Marker1Offset > GetMaxLimitOffset(0))
          {
            Marker1Offset = GetMaxLimitOffset(0);
          }
          SendMarker1Event();
          // Calling SendMarker1Offset here, to avoid a HG glitch when we change event type
          // while the offset value is not specified
          SendMarker1Offset();
        }
      }
    }

    private void SendMarker1Event()
    {
      _hgController.MarkerSelect1 = _m.Marker1Event;
    }

    /// <summary>
    /// Marker1 offset value
    /// </summary>
    public UInt32 Marker1Offset
    {
      get
      {
        return _m.Marker1Offset;
      }
      set
      {
        // Writing the current value returns at once, so it is accepted and nothing is sent even
        // while a capture or receive is running.
        if (value != _m.Marker1Offset) 
        {
          if ((_isPlaying && _uplinkController.OperatingState) ||
               _isCMCapturing)
          {
            throw new ApplicationException("Cannot change the marker delay value during a uplink capture or a C&M receive");
          }

          // check the range before setting the delay value
          UInt32 maxOffset = GetMaxLimitOffset(0);
          // Both bounds are inclusive; with MIN_DELAY at zero the lower test never fails for an
          // unsigned value.
          if (value < MIN_DELAY || value > maxOffset)
          {
            throw new System.ArgumentOutOfRangeException("value", "Marker offset must be in the range of [" + MIN_DELAY + "," + maxOffset + "]");
          }
          _m.Marker1Offset = value;
          SendMarker1Offset();
        }
      }
    }

    public void SendMarker1Offset()
    {
      _hgController.MarkerDelay1 = _m.Marker1Offset;
    }

    /// <summary>
    /// Marker1 polarity value
    /// </summary>
    public PolarityType Marker1Polarity
    {
      get
      {
        return _m.Marker1Polarity;
      }
      set
      {
        if (value != _m.Marker1Polarity)
        {
          if ((_isPlaying && _uplinkController.OperatingState) ||
               _isCMCapturing)
          {
            throw new ApplicationException("Cannot change the marker polarity during a uplink capture or a C&M receive");
          }
          _m.Marker1Polarity = value;
          SendMarker1Polarity();
        }
      }
    }

    private void SendMarker1Polarity()
    {
      _hgController.MarkerPolarity1 = _m.Marker1Polarity;
    }

    /// <summary>
    /// Marker2 output mode
    /// </summary>
    public MarkerModeType Marker2Mode
    {
      get
      {
        return _m.Marker2Mode;
      }
      set
      {
        if (value != _m.Marker2Mode)
        {
          if ((_isPlaying && _uplinkController.OperatingState) ||
               _isCMCapturing)
          {
            throw new ApplicationException("Cannot change the marker mode during a uplink capture or a C&M receive");
          }
          _m.Marker2Mode = value;
          SendMarker2Mode();
        }
      }
    }

    private void SendMarker2Mode()
    {
      _hgController.MarkerMode2 = _m.Marker2Mode;
    }

    /// <summary>
    /// Marker2 event
    /// </summary>
    public MarkerEventType Marker2Event
    {
      get
      {
        return _m.Marker2Event;
      }
      set
      {
        if (value != _m.Marker2Event)
        {
          if ((_isPlaying && _uplinkController.OperatingState) ||
               _isCMCapturing)
          {
            throw new ApplicationException("Cannot change the marker event type during a uplink capture or a C&M receive");
          }
          _m.Marker2Event = value;
          // Always check for offset max to not exceed in case event changed.
          if (Marker2Offset > GetMaxLimitOffset(1))
          {
            Marker2Offset = GetMaxLimitOffset(1);
          }
          SendMarker2Event();
          // Calling SendMarker2Offset here, to avoid a HG glitch when we change event type
          // while the offset value is not specified
          SendMarker2Offset();
        }
      }
    }

    private void SendMarker2Event()
    {
      _hgController.MarkerSelect2 = _m.Marker2Event;
    }

    /// <summary>
    /// Marker2 offset value
    /// </summary>
    public UInt32 Marker2Offset
    {
      get
      {
        return _m.Marker2Offset;
      }
      set
      {
        if (value != _m.Marker2Offset) 
        {
          if ((_isPlaying && _uplinkController.OperatingState) ||
               _isCMCapturing)
          {
            throw new ApplicationException("Cannot change the marker delay value during a uplink capture or a C&M receive");
          }
          // check the range before setting the delay value
          UInt32 maxOffset = GetMaxLimitOffset(1);
          if (value < MIN_DELAY || value > maxOffset)
          {
            throw new System.ArgumentOutOfRangeException("value", "Marker offset must be in the range of [" + MIN_DELAY + "," + maxOffset + "]");
          }
          _m.Marker2Offset = value;
          SendMarker2Offset();
        }
      }
    }

    public void SendMarker2Offset()
    {
      _hgController.MarkerDelay2 = _m.Marker2Offset;
    }

    /// <summary>
    /// Marker2 polarity value
    /// </summary>
    public PolarityType Marker2Polarity
    {
      get
      {
        return _m.Marker2Polarity;
      }
      set
      {
        if (value != _m.Marker2Polarity)
        {
          if ((_isPlaying && _uplinkController.OperatingState) ||
               _isCMCapturing)
          {
            throw new ApplicationException("Cannot change the marker polarity during a uplink capture or a C&M receive");
          }
          _m.Marker2Polarity = value;
          SendMarker2Polarity();
        }
      }
    }

    private void SendMarker2Polarity()
    {
      _hgController.MarkerPolarity2 = _m.Marker2Polarity;
    }

    /// <summary>
    /// Returns the maximum limit that can be passed to Hg. Using the appropriate offset lookup table.
    /// </summary>
    /// <param name="whichMarker">the marker whose max offset is being queried</param>
    public UInt32 GetMaxLimitOffset(int whichMarker)
    {
      // Marker index 0 reads Marker1Event and 1 reads Marker2Event; any other index keeps
      // Marker1Event for the type but still indexes the table by that number.
      int eventColumn = (int)Marker1Event;
      if (whichMarker == 1)
      {
        eventColumn = (int)Marker2Event;
      }
      // event types above TRIGGER_2 are shifted down by one in the lookup table
      if (eventColumn > (int)MarkerEventType.TRIGGER_2)
      {
        // Example: if TRIGGER_2 is 5, an event of 6 reads column 5; TRIGGER_2 itself and
        // everything below keep their own index.
        eventColumn--;
      }
      // Indexed by link SFP, link rate, marker, limit kind and adjusted event type, so a link or
      // rate change alters the limit without any marker setting changing.
      return _markerOffsetLookup[(int)_hgController.LinkSfp][(int)_hgController.LinkRate][whichMarker][(int)Limits.Max][eventColumn];
    }

    /// <summary>
    /// Returns the offset uncertainty factor given along with the maximum offset factor in the offset lookup table.
    /// </summary>
    ///<param name="whichMarker">the marker whose offset uncertainty is being queried</param>
    public UInt32 GetOffsetUncertainty(int whichMarker)
    {
      // Same event-to-column mapping as GetMaxLimitOffset, so both values are read from the same
      // column of the table.
      int eventColumn = (int)Marker1Event;
      if (whichMarker == 1)
      {
        eventColumn = (int)Marker2Event;
      }
      // event types above TRIGGER_2 are shifted down by one in the lookup table
      if (eventColumn > (int)MarkerEventType.TRIGGER_2)
      {
        eventColumn--;
      }
      return _markerOffsetLookup[(int)_hgController.LinkSfp][(int)_hgController.LinkRate][whichMarker][(int)Limits.Offset][eventColumn];
    }

    public const UInt32 MIN_DELAY = 0;

    private MarkerModel _m = null;
    /// <summary>
    /// Until SetHardwareSystem is called, every setting goes to this simulated controller.
    /// </summary>
    private HgController _hgController = new HgSimulated(true); // initialized with a simulated hg
    private bool _isCMCapturing = false;
    private bool _isPlaying = false;

    // stores min,max offsets and uncertainty offset list
    private UInt32[][][][][] _markerOffsetLookup = null;
    private UplinkController _uplinkController = null;
  }
}
