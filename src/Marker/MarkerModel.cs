/*
 * Stores the settings of two marker outputs, each with an output mode, an event, a timing offset
 * and a polarity, and serializes them as named XML elements. Each setter stores its value without
 * checking it, marks the model dirty and raises a change notification naming the one parameter
 * that changed. Copy overwrites all eight fields from another model at once and raises a single
 * marker-wide notification instead. MarkerController does the range and capture-state checks and
 * pushes values to the hardware; this model holds none of that logic.
 */
using System;
using System.Xml.Serialization;
using Agilent.BasebandStudio.N5103.CommonUtilities;
using Agilent.BasebandStudio.N5103.Hardware;

namespace Agilent.BasebandStudio.N5103.Marker
{
  public class MarkerModel:Model
  {
    /// <summary>
    /// Defaults: marker 1 follows DL_PACKET and marker 2 follows DL_RLC, and both start as positive
    /// pulses with zero offset.
    /// </summary>
    private MarkerModeType _marker1OutputMode = MarkerModeType.PULSE;
    private MarkerEventType _marker1Event = MarkerEventType.DL_PACKET;
    private UInt32 _marker1TimingOffset = 0;
    private PolarityType _marker1OutputPolarity = PolarityType.POS;
    private MarkerModeType _marker2OutputMode = MarkerModeType.PULSE;
    private MarkerEventType _marker2Event = MarkerEventType.DL_RLC;
    private UInt32 _marker2TimingOffset = 0;
    private PolarityType _marker2OutputPolarity = PolarityType.POS;

    public MarkerModel()
    {}

    public override void Copy(Model m)
    {
      // The cast with as gives null for an argument that is not a MarkerModel, so the next line
      // would then throw NullReferenceException; callers must pass a MarkerModel.
      MarkerModel mm = m as MarkerModel;
      _marker1OutputMode = mm._marker1OutputMode;
      _marker1Event = mm._marker1Event;
      _marker1TimingOffset = mm._marker1TimingOffset;
      _marker1OutputPolarity = mm._marker1OutputPolarity;
      _marker2OutputMode = mm._marker2OutputMode;
      _marker2Event = mm._marker2Event;
      _marker2TimingOffset = mm._marker2TimingOffset;
      _marker2OutputPolarity = mm._marker2OutputPolarity;

      // Fields are written directly rather than through the setters, so IsDirty is not set and
      // only this one ChangeMarker event fires.
      this.ModelHasChanged(this, new ModelEventArgs(EventType.ChangeMarker));
    }

    [XmlElement("Marker1Mode")]
    public MarkerModeType Marker1Mode
    {
      get
      {
        return _marker1OutputMode;
      }
      set
      {
        // The notification fires even when the value is unchanged; MarkerController only assigns
        // values that differ.
        _marker1OutputMode = value;
        IsDirty = true;
        this.ModelHasChanged(this, new MarkerEventArgs(MarkerParam.MARKER_1_MODE));
      }
    }

    [XmlElement("Marker1Event")]
    public MarkerEventType Marker1Event
    {
      get
      {
        return _marker1Event;
      }
      set
      {
        _marker1Event = value;
        IsDirty = true;
        this.ModelHasChanged(this, new MarkerEventArgs(MarkerParam.MARKER_1_EVENT));
      }
    }

    /// <summary>
    /// Any UInt32 is accepted here; MarkerController checks the offset against the lookup-table
    /// maximum for the current event before assigning it.
    /// </summary>
    [XmlElement("Marker1Offset")]
    public UInt32 Marker1Offset
    {
      get
      {
        return _marker1TimingOffset;
      }
      set
      {
        _marker1TimingOffset = value;
        IsDirty = true;
        this.ModelHasChanged(this, new MarkerEventArgs(MarkerParam.MARKER_1_OFFSET ));
      }
    }

    [XmlElement("Marker1Polarity")]
    public PolarityType Marker1Polarity
    {
      get
      {
        return _marker1OutputPolarity;
      }
      set
      {
        _marker1OutputPolarity = value;
        IsDirty = true;
        this.ModelHasChanged(this, new MarkerEventArgs(MarkerParam.MARKER_1_POLARITY));
      }
    }

    [XmlElement("Marker2Mode")]
    public MarkerModeType Marker2Mode
    {
      get
      {
        return _marker2OutputMode;
      }
      set
      {
        _marker2OutputMode = value;
        IsDirty = true;
        this.ModelHasChanged(this, new MarkerEventArgs(MarkerParam.MARKER_2_MODE));
      }
    }

    [XmlElement("Marker2Event")]
    public MarkerEventType Marker2Event
    {
      get
      {
        return _marker2Event;
      }
      set
      {
        _marker2Event = value;
        IsDirty = true;
        this.ModelHasChanged(this, new MarkerEventArgs(MarkerParam.MARKER_2_EVENT));
      }
    }

    [XmlElement("Marker2Offset")]
    public UInt32 Marker2Offset
    {
      get
      {
        return _marker2TimingOffset;
      }
      set
      {
        _marker2TimingOffset = value;
        IsDirty = true;
        this.ModelHasChanged(this, new MarkerEventArgs(MarkerParam.MARKER_2_OFFSET ));
      }
    }

    [XmlElement("Marker2Polarity")]
    public PolarityType Marker2Polarity
    {
      get
      {
        return _marker2OutputPolarity;
      }
      set
      {
        _marker2OutputPolarity = value;
        IsDirty = true;
        this.ModelHasChanged(this, new MarkerEventArgs(MarkerParam.MARKER_2_POLARITY));
      }
    }
  }
}
