// Stand-in for the maker's language library: the strings come from a CSV table per language kept
// beside the program, Languages/<two-letter language>.csv with one "key,text" a line, chosen by the
// UI culture, English where no table fits.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Lorvator.Languages;

namespace Lorvator.Languages
{
    public interface ILocalizable
    {
        void Localize();
    }

    public static class Strings
    {
        public enum Label { DownloadingUpdatesTitle, DownloadingUpdatesBody, Finished }
    }
}

namespace Lorvator.Languages.ReadCsv
{
    public enum LocalizerStrings
    {
        IDS_UAPDATER_TITLE, IDS_UAPDATER_MSG2, IDS_UAPDATER_MSG6, IDS_UAPDATER_MSG7,
        IDS_CANCEL, IDS_CONFIRM, IDS_CONFIRM_3, IDS_CONFIRM_3_QUESTION
    }

    public static class SharedLocalizer
    {
        public static string GetStringID(int id)
        {
            return Interact.ReadCsv.SharedLocalizer[((LocalizerStrings)id).ToString()];
        }
    }
}

namespace Interact
{
    public class ReadCsv
    {
        private const string English = "en";
        private static ReadCsv shared;
        private readonly string language;
        private readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        private ReadCsv(string language)
        {
            this.language = language;
            foreach (string line in File.ReadAllLines(TablePath(language)))
            {
                int comma = line.IndexOf(',');
                if (comma > 0)
                    strings[line.Substring(0, comma)] = line.Substring(comma + 1);
            }
        }

        public static ReadCsv SharedLocalizer
        {
            get
            {
                string wanted = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                if (!File.Exists(TablePath(wanted)))
                    wanted = English;
                ReadCsv table = shared;
                if (table == null || table.language != wanted)
                    shared = table = new ReadCsv(wanted);
                return table;
            }
        }

        public static bool IsEnglish
        {
            get { return SharedLocalizer.language == English; }
        }

        public string this[string key]
        {
            get
            {
                string text;
                return strings.TryGetValue(key, out text) ? text : key;
            }
        }

        public string this[Strings.Label label]
        {
            get { return this[label.ToString()]; }
        }

        private static string TablePath(string language)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Languages", language + ".csv");
        }
    }
}
