/*
 * Turns any data-contract object into indented XML text for logging, using DataContractSerializer
 * with a few extra known types. A null object or any failure yields a short message instead of an
 * exception.
 */
namespace Utilities
{
    using TORBEVIA.Schedule.Types;
    using PlayerContract;
    using System;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Xml;

    public static class Dumper
    {
        public static string Dump(object obj, IScheduleTypesFactory schTypeFactory, int level = 0)
        {
            if (obj == null)
            {
                return "null object";
            }
            try
            {
                var types = new System.Collections.Generic.List<Type>();
                types.Add(typeof(PlayerContract.PlayerContentDifImpl));
                types.Add(typeof(PlayerContract.PlayerContentIntervalDifImpl));
                types.Add(typeof(TORBEVIA.Schedule.Types.AirTimeInfoDif));

                // The arguments are the extra known types, a limit of 65536 objects in the graph,
                // extension data ignored, and object references preserved, so shared or cyclic
                // objects are written once and then referenced by id.
                var write_serializer = new DataContractSerializer(obj.GetType(), types, 65536, true, true, null);

                var write_strm = new MemoryStream(100000);
                var wr_writer = new XmlTextWriter(write_strm, Encoding.Unicode);
                wr_writer.Formatting = Formatting.Indented;
                write_serializer.WriteObject(wr_writer, obj);
                wr_writer.Flush();
                write_strm.Flush();
                // Rewinds the stream so the reader returns the whole written document from its
                // start.
                write_strm.Position = 0;
                var write_reader = new StreamReader(write_strm);
                var result_str = write_reader.ReadToEnd();
                return result_str;
            }
            catch
            {
                // Any failure, including a type the serializer cannot handle, is turned into this
                // message.
                return String.Format("Can not dump {0}", obj.GetType().ToString());
            }
        }
    }
}
