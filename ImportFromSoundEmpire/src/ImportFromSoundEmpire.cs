/*
 * Imports rows from an ODBC data source into the media database. ImportFromSEDB builds a
 * connection for a DSN and hands it to DoImport. DoImport runs the advertisement, jingle and music
 * importers in that order, once for each flag set in SourceTypes, and all of them share one
 * command object. Each importer first counts its table's rows, then turns every row into a media
 * element through MdbEngine and inserts it, reporting progress after each row. When thparams is
 * not null, its Aborting flag is checked before each stage and each row. Its Progress callback
 * gets a final "finished" call only when the import was not aborted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using Solrovan.Sys;

namespace ImportFromSoundEmpire
{
    public class ImportParams
    {
        /// <summary>
        /// Joined to a fixed subfolder such as "\\Music" and then directly to each record's FPath
        /// text, with no separator added between them.
        /// </summary>
        public string SERootPath;
        public SESourceType SourceTypes;
        public Solrovan.MediaType MediaType;
        /// <summary>
        /// A negative id skips setting that attribute on imported songs. A non-negative id is cast
        /// to uint and used as the attribute key.
        /// </summary>
        public long SexAttribId;
        public long StyleAttribId;
        /// <summary>
        /// Keys are compared with the record field's text. A null map skips the mapping, and a
        /// missing key leaves the element's value unchanged.
        /// </summary>
        public Dictionary<string, Solrovan.Mood> MoodMap;
        public Dictionary<string, Solrovan.Tempo> TempoMap;
    }

    public static class ImportFromSoundEmpire
    {
        /// <summary>
        /// May be null wherever it is accepted below; every use checks for null first.
        /// </summary>
        public interface IThreadedParams
        {
            bool Aborting { get; }
            Progress Progress { get; }

        }

        /// <summary>
        /// During a stage it is called as (rows done, row count, false, true). At the end it is
        /// called as (0, 0, true, overall result).
        /// </summary>
        public delegate void Progress(int percent, int max,  bool finished, bool result);

        public static void ImportFromSEDB(
            string dsn,
            ImportParams import_params, 
            IThreadedParams thparams)
        {
            var odbc_constr = new OdbcConnectionStringBuilder();
            odbc_constr.Dsn = dsn;
            odbc_constr.Driver = "Microsoft Paradox Driver (*.db)";
            // FIL is an extra key in the ODBC connection string that sets the file format expected
            // by the driver named above.
            odbc_constr.Add("FIL", "Paradox 3.X");

            using (OdbcConnection con = new OdbcConnection(odbc_constr.ConnectionString))
            {
                // An exception from Open is not caught here and reaches the caller. The using
                // block closes the connection after DoImport finishes or throws.
                con.Open();
                if (con.State == ConnectionState.Open){
                    DoImport(con, import_params, thparams);
                }
            }
        }

        public static void DoImport(
            IDbConnection connection,
            ImportParams import_params, 
            IThreadedParams thparams)
        {
            // Set to true only when every selected stage has finished without an abort or an
            // exception.
            bool importres = false;
            try
            {
                using (var cmd = connection.CreateCommand())
                {
                    // A return inside the try still runs the finally block. That block then sees
                    // Aborting and sends no finished call, so an aborted import never reports
                    // completion.
                    if (thparams != null && thparams.Aborting) return;

                    if (import_params.SourceTypes.HasFlag(SESourceType.Advertisment))
                    {
                        ImportAdvertisment(cmd, import_params, thparams);
                    }
                    if (thparams != null && thparams.Aborting) return;

                    if (import_params.SourceTypes.HasFlag(SESourceType.Jingle))
                    {
                        ImportJingles(cmd, import_params, thparams);
                    }
                    if (thparams != null && thparams.Aborting) return;

                    if (import_params.SourceTypes.HasFlag(SESourceType.Music))
                    {
                        ImportBaseSong(cmd, import_params, thparams);
                    }
                    if (thparams != null && thparams.Aborting) return;

                    importres = true;
                }
            }
            catch (Exception ex)
            {
                // An exception from any stage is logged and stops the remaining stages. The
                // finally block then reports finished with result false.
                DebugLog.DoDbgLog(
                    "MAIN", 
                    "ImportFromSoundEmpire", 
                    ex.ToString(), EVT_LOG_TYPE.DL_ERROR);
            }
            finally
            {
                // When thparams is null, no final call is made. Otherwise, if not aborting,
                // exactly one finished call is made, whether the import succeeded or not.
                if (thparams != null && !thparams.Aborting)
                {
                    if (thparams.Progress != null){
                        thparams.Progress(0, 0, true, importres);
                    }
                }
            }
        }

        private static class BaseSongQueryFields
        {
            public const string FilePath = "FPath";
            public const string Category = "FCategory";
            public const string Title = "FName";
            public const string AuthorMusic = "FAuthorM";
            public const string AuthorText = "FAuthorT";
            public const string Style = "FStyle";
            public const string Mood = "FMood";
            public const string Tempo = "FTemp";
            public const string Artist = "FArtist";
            public const string Sex = "FSex";
            public const string Language = "FLanguage";
            public const string Day1Rules = "FDOW0";
            public const string Day2Rules = "FDOW1";
            public const string Day3Rules = "FDOW2";
            public const string Day4Rules = "FDOW3";
            public const string Day5Rules = "FDOW4";
            public const string Day6Rules = "FDOW5";
            public const string Day7Rules = "FDOW6";

            /// <summary>
            /// Maps index 0 to FDOW0 through index 6 to FDOW6 and returns null for any other index.
            /// The only caller passes 0 through 6.
            /// </summary>
            public static string GetDayRulesField(int index)
            {
                switch (index)
                {
                    case 0: return BaseSongQueryFields.Day1Rules;
                    case 1: return BaseSongQueryFields.Day2Rules;
                    case 2: return BaseSongQueryFields.Day3Rules;
                    case 3: return BaseSongQueryFields.Day4Rules;
                    case 4: return BaseSongQueryFields.Day5Rules;
                    case 5: return BaseSongQueryFields.Day6Rules;
                    case 6: return BaseSongQueryFields.Day7Rules;
                    default: return null;
                }
            }
        }

        private static class AdvertismentFields
        {
            public const string FilePath = "FPath";
            public const string Title = "FName";
        }

        private static class JingleFields
        {
            public const string FilePath = "FPath";
            public const string Category = "FGroup";
            public const string Title = "FName";
        }

        private static void ImportAdvertisment(
            IDbCommand cmd,
            ImportParams import_params,
            IThreadedParams thparams)
        {
            cmd.CommandText = "SELECT COUNT(*) FROM AdvRoll";
            // The cast unboxes, so the driver must return an Int32 for COUNT(*). The count only
            // serves as the progress maximum.
            int cnt = (int)cmd.ExecuteScalar();
            
            var src_path = import_params.SERootPath + "\\Advertising";
            var select = "SELECT FPath, FName FROM AdvRoll";
            cmd.CommandText = select;
            int step = 0;

            using (IDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    // Returning here disposes the reader through the using block, leaving any
                    // remaining rows unread.
                    if (thparams != null && thparams.Aborting) return;

                    CreateElemFromAdvertismentRecord(
                        reader,
                        import_params,
                        src_path
                        );

                    // step counts the rows processed so far. With cnt = 200, the 50th row reports
                    // Progress(50, 200, false, true).
                    ++step;
                    if (thparams != null)
                    {
                        if (thparams.Progress != null){
                            thparams.Progress(step, cnt, false, true);
                        }
                    }
                }
            }
        }

        private static void ImportBaseSong(
            IDbCommand cmd,
            ImportParams import_params,
            IThreadedParams thparams)
        {
            cmd.CommandText = "SELECT COUNT(*) FROM BaseSong";
            int cnt = (int)cmd.ExecuteScalar();
            // Starts by assuming the newer table layout with the FTemp column. It becomes false
            // only when the fallback query below is used.
            bool new_db_format = true;

            var select_fields_1 =
                "BS." + BaseSongQueryFields.FilePath + ", " +
                "BS." + BaseSongQueryFields.Category + ", " +
                "BS." + BaseSongQueryFields.Title + ", " +
                "BS." + BaseSongQueryFields.AuthorMusic + ", " +
                "BS." + BaseSongQueryFields.AuthorText + ", " +
                "BS." + BaseSongQueryFields.Style + ", " +
                "BS." + BaseSongQueryFields.Mood + ", " +
                "BS." + BaseSongQueryFields.Tempo + ", " +
                "BS." + BaseSongQueryFields.Artist + ", " +
                "BS." + BaseSongQueryFields.Sex + ", " +
                "BS." + BaseSongQueryFields.Language;

            // Matches select_fields_1 except that it leaves out FTemp, for tables that lack that
            // column.
            var select_fields_0 =
                "BS." + BaseSongQueryFields.FilePath + ", " +
                "BS." + BaseSongQueryFields.Category + ", " +
                "BS." + BaseSongQueryFields.Title + ", " +
                "BS." + BaseSongQueryFields.AuthorMusic + ", " +
                "BS." + BaseSongQueryFields.AuthorText + ", " +
                "BS." + BaseSongQueryFields.Style + ", " +
                "BS." + BaseSongQueryFields.Mood + ", " +
                "BS." + BaseSongQueryFields.Artist + ", " +
                "BS." + BaseSongQueryFields.Sex + ", " +
                "BS." + BaseSongQueryFields.Language;


            var src_path = import_params.SERootPath + "\\Music";
            // {0} is filled with one of the field lists. The left join keeps songs whose FDayPart
            // matches no DayPart row, and their day columns then read as DBNull.
            var select = "SELECT {0}, " +
                "DP." + BaseSongQueryFields.Day1Rules + ", " +
                "DP." + BaseSongQueryFields.Day2Rules + ", " +
                "DP." + BaseSongQueryFields.Day3Rules + ", " +
                "DP." + BaseSongQueryFields.Day4Rules + ", " +
                "DP." + BaseSongQueryFields.Day5Rules + ", " +
                "DP." + BaseSongQueryFields.Day6Rules + ", " +
                "DP." + BaseSongQueryFields.Day7Rules +            
                " FROM ( SELECT * FROM BaseSong AS BS LEFT JOIN DayPart AS DP ON BS.FDayPart = DP.FName )";
            cmd.CommandText = String.Format(select, select_fields_1);
            IDataReader reader;
            try
            {
                reader = cmd.ExecuteReader();
            }
            catch (OdbcException ex)
            {
                // Only this exact error code triggers the retry without FTemp. Any other
                // OdbcException, and any failure of the retry, leaves the method.
                if (ex.ErrorCode == -2146232009)
                {
                    cmd.CommandText = String.Format(select, select_fields_0);
                    new_db_format = false;
                    reader = cmd.ExecuteReader();
                }
                else 
                {
                    // Because the method leaves here, the reader is never assigned on this path
                    // and the finally block below is never reached.
                    throw ex;
                }
            }
            

            int step = 0;
            // The reader is not in a using block, so this finally block disposes it, including on
            // an abort return or an exception raised while reading rows.
            try
            {
                while (reader.Read())
                {
                    if (thparams != null && thparams.Aborting) return;

                    CreateElemFromBaseSongRecord(
                        reader,
                        new_db_format,
                        import_params,
                        src_path
                        );

                    ++step;
                    if (thparams != null)
                    {
                        if (thparams.Progress != null){
                            thparams.Progress(step, cnt, false, true);
                        }
                    }
                }
            }
            finally
            {
                if (reader != null)
                    reader.Dispose();
            }
        }

        private static void ImportJingles(
            IDbCommand cmd,
            ImportParams import_params,
            IThreadedParams thparams)
        {
            cmd.CommandText = "SELECT COUNT(*) FROM Beats";
            int cnt = (int)cmd.ExecuteScalar();

            var src_path = import_params.SERootPath + "\\Jingles";
            var select = "SELECT FPath, FGroup, FName FROM Beats";
            cmd.CommandText = select;

            int step = 0;
            using (IDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    if (thparams != null && thparams.Aborting) return;

                    CreateElemFromJingleRecord(
                        reader,
                        import_params,
                        src_path
                        );

                    ++step;
                    if (thparams != null)
                    {
                        if (thparams.Progress != null){
                            thparams.Progress(step, cnt, false, true);
                        }
                    }
                }
            }
        }

        private static void CreateElemFromAdvertismentRecord(
            IDataRecord record,
            ImportParams import_params,
            string src_path)
        {
            // The file path is the source folder followed directly by the record's FPath text.
            Solrovan.IMediaElem new_el = Solrovan.Sys.MdbEngine.CreateMediaElemFromFile(
                src_path + record[AdvertismentFields.FilePath].ToString());

            new_el.Type = import_params.MediaType;
            new_el.Name = record[AdvertismentFields.Title].ToString();

            Solrovan.Sys.MdbEngine.MdbInsert(new_el);
        }

        private static void CreateElemFromJingleRecord(
            IDataRecord record,
            ImportParams import_params,
            string src_path)
        {
            Solrovan.IMediaElem new_el = Solrovan.Sys.MdbEngine.CreateMediaElemFromFile(
                src_path + record[JingleFields.FilePath].ToString());
            
            new_el.Type = import_params.MediaType;
            new_el.Name = record[JingleFields.Title].ToString();

            // The jingle's FGroup value becomes the element's only category.
            String group = record[JingleFields.Category].ToString();
            var category_list = new List<Solrovan.AttributeValue>();
            category_list.Add(new Solrovan.AttributeValue(group));
            new_el.Category = category_list;
            
            Solrovan.Sys.MdbEngine.MdbInsert(new_el);
        }

        private static void CreateElemFromBaseSongRecord(
            IDataRecord record,
            bool new_db_format,
            ImportParams import_params,
            string src_path)
        {
            Solrovan.IMediaElem new_el = Solrovan.Sys.MdbEngine.CreateMediaElemFromFile(
                src_path + record[BaseSongQueryFields.FilePath].ToString()); 

            // The song's FCategory text becomes the element's only category, and its FArtist text
            // becomes its only artist.
            var tmp_str = record[BaseSongQueryFields.Category].ToString();
            var category_list = new List<Solrovan.AttributeValue>();
            category_list.Add(new Solrovan.AttributeValue(tmp_str));
            
            new_el.Type = import_params.MediaType;
            new_el.Name = record[BaseSongQueryFields.Title].ToString();
            new_el.Category = category_list;

            var artist_list = new List<Solrovan.AttributeValue>();
            artist_list.Add(new Solrovan.AttributeValue(record[BaseSongQueryFields.Artist].ToString()));
            new_el.Artist = artist_list;

            // Tempo is read only when the query included FTemp. A mapped value sets both
            // TempoStart and TempoEnd to the same tempo.
            if (new_db_format && import_params.TempoMap != null)
            {
                var el = record[BaseSongQueryFields.Tempo].ToString();
                
                if (import_params.TempoMap.ContainsKey(el))
                {
                    new_el.TempoStart = import_params.TempoMap[el];
                    new_el.TempoEnd = new_el.TempoStart;
                }
            }

            if (import_params.MoodMap != null)
            {
                string tmp = record[BaseSongQueryFields.Mood].ToString();
                if (import_params.MoodMap.ContainsKey(tmp))
                {
                    new_el.Mood = import_params.MoodMap[tmp];
                }
            }

            // The FSex text is stored as the single value of the attribute whose id is
            // SexAttribId.
            if (import_params.SexAttribId >= 0)
            {
                var sex_choice = new List<Solrovan.AttributeValue>();
                sex_choice.Add(
                    new Solrovan.AttributeValue(record[BaseSongQueryFields.Sex].ToString()
                    ));

                new_el.SetAttibuteValues(
                    new Solrovan.Attribute((uint)import_params.SexAttribId),
                    sex_choice);
            }

            // The FStyle text is stored as the single value of the attribute whose id is
            // StyleAttribId.
            if (import_params.StyleAttribId >= 0)
            {
                var style_choice = new List<Solrovan.AttributeValue>();
                style_choice.Add(
                    new Solrovan.AttributeValue(
                        record[BaseSongQueryFields.Style].ToString()));

                new_el.SetAttibuteValues(
                    new Solrovan.Attribute((uint)import_params.StyleAttribId),
                    style_choice);
            }

            
            // Builds seven arrays of 24 flags, where day index a comes from column FDOWa.
            bool[][] day_rules = new bool[7][];
            for (var a = 0; a < 7; ++a)
            {
                // The left join yields DBNull when a song's FDayPart matches no DayPart row; that
                // is read as 0, leaving every hour of the day allowed.
                var day_val = record[BaseSongQueryFields.GetDayRulesField(a)];
                var byte_val = Convert.IsDBNull(day_val) ? 0 : Convert.ToInt32(day_val);
                day_rules[a] = new bool[24];
                for (int i = 0; i < 24; ++i)
                {
                    // Bit i of the column value, lowest bit first, sets flag i. A clear bit gives
                    // true and a set bit gives false. For example, the value 5 (binary 101) makes
                    // flags 0 and 2 false and all others true. Bits above 23 are ignored.
                    day_rules[a][i] = ((byte_val & 1) == 0) ? true : false; 
                    byte_val >>= 1;
                }
            }
            new_el.DayTimeRestriction = day_rules;
            
            // The insert happens only after all fields and attributes are set, so an exception
            // earlier in the method leaves this row uninserted.
            Solrovan.Sys.MdbEngine.MdbInsert(new_el);
        }
    }
}
