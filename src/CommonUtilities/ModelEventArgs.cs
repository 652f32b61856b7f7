using System;

namespace Agilent.BasebandStudio.N5103.CommonUtilities
{
  /// <summary>
  /// The part of the program whose model has changed.
  /// </summary>
  public enum EventType
  {
    ChangeMarker
  }

  /// <summary>
  /// Tells the listeners of a model which part of the program changed.
  /// </summary>
  public class ModelEventArgs:EventArgs
  {
    public ModelEventArgs(EventType type)
    {
      _type = type;
    }

    public EventType Type
    {
      get
      {
        return _type;
      }
    }

    private EventType _type;
  }
}
