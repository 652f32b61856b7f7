namespace Agilent.BasebandStudio.N5103.CommonUtilities
{
  /// <summary>
  /// Owns the model of one part of the program and applies it to the hardware.
  /// </summary>
  public abstract class Controller
  {
    public Model ControllerModel { get; protected set; }

    /// <summary>
    /// Applies the settings after a model has been copied in.
    /// </summary>
    public abstract void PostLoad();
  }
}
