/*
 * Runs the marker controller once from start to end. It builds a correction table, sets both
 * markers and prints the delay limits that the table and link give each marker. It then shows two
 * refused changes: a delay above the maximum, and a polarity change during a C&M receive. Finally
 * it saves the settings to an XML file, reads them back and applies them to a second controller
 * that shares the same uplink and table.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Agilent.BasebandStudio.N5103.Hardware;
using Agilent.BasebandStudio.N5103.Marker;
using Agilent.BasebandStudio.N5103.Uplink;

namespace Agilent.BasebandStudio.N5103.Example
{
  /// <summary>
  /// Drives the marker part once as the program does, with the simulated HG printing each write.
  /// </summary>
  public class Program
  {
    public static void Main(string[] args)
    {
      UInt32[][][][][] table = BuildCorrectionTable();
      UplinkController uc = new UplinkController();
      MarkerController mc = new MarkerController(uc, table);

      Console.WriteLine("Setting marker 1 and marker 2:");
      mc.Marker1Mode = MarkerModeType.LEVEL;
      mc.Marker1Event = MarkerEventType.TRIGGER_1;
      mc.Marker1Offset = 250;
      mc.Marker1Polarity = PolarityType.NEG;
      mc.Marker2Mode = MarkerModeType.LEVEL;
      mc.Marker2Event = MarkerEventType.CM_PACKET;
      mc.Marker2Offset = 1200;
      mc.Marker2Polarity = PolarityType.NEG;
      // With SFP_1 at RATE_1X, marker 1's TRIGGER_1 reads column 2 of this table, giving a maximum
      // of 3 * 1000 / 1 + 0 = 3000 and an uncertainty of 4, so the delay of 250 fits.
      Console.WriteLine("Marker 1: maximum delay " + mc.GetMaxLimitOffset(0) + ", uncertainty " + mc.GetOffsetUncertainty(0));
      Console.WriteLine("Marker 2: maximum delay " + mc.GetMaxLimitOffset(1) + ", uncertainty " + mc.GetOffsetUncertainty(1));

      Console.WriteLine("Setting a delay above the maximum:");
      try
      {
        // One above the maximum must fail; the message states the allowed range.
        mc.Marker1Offset = mc.GetMaxLimitOffset(0) + 1;
      }
      catch (ArgumentOutOfRangeException e)
      {
        Console.WriteLine(e.Message);
      }

      Console.WriteLine("Changing a polarity during a C&M receive:");
      // The sender is null because the controller uses only the argument; while the receive is
      // active, marker changes raise ApplicationException.
      mc.OnCAndMReceiveActiveChanged(null, new CAndMReceiveActiveChangedEventArgs(true));
      try
      {
        mc.Marker2Polarity = PolarityType.POS;
      }
      catch (ApplicationException e)
      {
        Console.WriteLine(e.Message);
      }
      // Ends the receive so that later changes are accepted again.
      mc.OnCAndMReceiveActiveChanged(null, new CAndMReceiveActiveChangedEventArgs(false));

      // The file goes to the first argument, or to markers.xml in the working directory.
      string path = args.Length > 0 ? args[0] : "markers.xml";
      // The serializer needs the concrete MarkerModel type, because ControllerModel is typed as
      // the abstract Model; IsDirty is XmlIgnore and is not written.
      XmlSerializer serializer = new XmlSerializer(typeof(MarkerModel));
      using (StreamWriter writer = new StreamWriter(path))
      {
        serializer.Serialize(writer, mc.ControllerModel);
      }
      Console.WriteLine("Saved to " + path + "; loading into a new controller:");
      MarkerModel loaded;
      using (StreamReader reader = new StreamReader(path))
      {
        loaded = (MarkerModel)serializer.Deserialize(reader);
      }
      MarkerController restored = new MarkerController(uc, table);
      // Copy only takes the loaded values into the model, and PostLoad then applies them, so
      // swapping the two lines would apply the old settings.
      restored.ControllerModel.Copy(loaded);
      restored.PostLoad();
    }

    /// <summary>
    /// [sfp][rate][marker][Limits][event column]: a faster link gives a shorter maximum delay and
    /// a larger uncertainty.
    /// </summary>
    private static UInt32[][][][][] BuildCorrectionTable()
    {
      // The Min rows are never filled and stay 0, because new arrays start zeroed.
      UInt32[][][][][] table = new UInt32[2][][][][];
      for (int sfp = 0; sfp < 2; sfp++)
      {
        table[sfp] = new UInt32[3][][][];
        for (int rate = 0; rate < 3; rate++)
        {
          table[sfp][rate] = new UInt32[2][][];
          for (int marker = 0; marker < 2; marker++)
          {
            table[sfp][rate][marker] = new UInt32[3][];
            table[sfp][rate][marker][(int)Limits.Min] = new UInt32[5];
            table[sfp][rate][marker][(int)Limits.Max] = new UInt32[5];
            table[sfp][rate][marker][(int)Limits.Offset] = new UInt32[5];
            for (int column = 0; column < 5; column++)
            {
              // Integer division, with no remainder here. For example, sfp 1, rate 2 (4X) and
              // column 4 give 5000 / 4 + 10 = 1260.
              table[sfp][rate][marker][(int)Limits.Max][column] = (UInt32)((column + 1) * 1000 / (1 << rate) + 10 * sfp);
              // The uncertainty depends only on the rate (4, 8, 16) and is the same for every sfp,
              // marker and event column.
              table[sfp][rate][marker][(int)Limits.Offset][column] = (UInt32)(4 << rate);
            }
          }
        }
      }
      return table;
    }
  }
}
