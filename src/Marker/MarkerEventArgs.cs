using Agilent.BasebandStudio.N5103.CommonUtilities;

namespace Agilent.BasebandStudio.N5103.Marker
{
  /// <summary>
  /// The marker setting that changed.
  /// </summary>
  public enum MarkerParam
  {
    MARKER_1_MODE,
    MARKER_1_EVENT,
    MARKER_1_OFFSET,
    MARKER_1_POLARITY,
    MARKER_2_MODE,
    MARKER_2_EVENT,
    MARKER_2_OFFSET,
    MARKER_2_POLARITY
  }

  /// <summary>
  /// Change notice of one marker setting.
  /// </summary>
  public class MarkerEventArgs:ModelEventArgs
  {
    public MarkerEventArgs(MarkerParam param)
      : base(EventType.ChangeMarker)
    {
      _param = param;
    }

    public MarkerParam Param
    {
      get
      {
        return _param;
      }
    }

    private MarkerParam _param;
  }
}
