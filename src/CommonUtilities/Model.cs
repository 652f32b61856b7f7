using System;
using System.Xml.Serialization;

namespace Agilent.BasebandStudio.N5103.CommonUtilities
{
  /// <summary>
  /// Settings of one part of the program, saved as XML and copied in again when loaded.
  /// </summary>
  public abstract class Model
  {
    public event EventHandler<ModelEventArgs> ModelChanged;

    /// <summary>
    /// True once a setting has been written; not saved with the settings.
    /// </summary>
    [XmlIgnore]
    public bool IsDirty { get; set; }

    /// <summary>
    /// Takes over every setting of a loaded model of the same type.
    /// </summary>
    public abstract void Copy(Model m);

    protected void ModelHasChanged(object sender, ModelEventArgs e)
    {
      ModelChanged?.Invoke(sender, e);
    }
  }
}
