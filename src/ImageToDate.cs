/*
 * Loads, holds and saves the program's settings in one text file beside the executing assembly,
 * and offers static checks for user-entered date patterns and text values. The Settings
 * constructor first creates the file with defaults if it is missing, then reads it whole. It
 * splits the text on '/' into seven positional fields and splits the list fields on '|'.
 * SaveSettings writes the same layout back in the same order, so any change to the field order
 * must be made in the constructor, CreateSettingsFile and SaveSettings together. GlobalHelper
 * keeps one shared Settings instance and static fields for the current date format, folder path
 * and text values.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Collections;
using System.Collections.Generic;

namespace ImagToDate
{
    #region IMAG To Date - SETTINGS

    public class Settings
    { 
             
        /// <summary>
        /// Pattern strings as read from field 1; an entry may carry a "=text" suffix, e.g. "{0}MM
        /// {1}dd {2}yyyy=Month;Day;Year".
        /// </summary>
        private ArrayList _al_pattern = new ArrayList();
        private bool _enable_rid = true;
        private string _default_pattern = string.Empty;
        private string _default_textvalue = string.Empty;
        private ArrayList _extensions = new ArrayList();
        /// <summary>
        /// Full path of the settings file; the constructor sets it before CreateSettingsFile or
        /// SaveSettings use it.
        /// </summary>
        private string file = string.Empty;

        private bool _notify_enable_intro = true;
        private bool _notify_enable_after_rename_process = true;
        private bool _notify_total_marked = true;

        public Settings()
        {
            // The file lives in the assembly's own folder, so both creating and saving need write
            // access there.
            file = Path.GetDirectoryName(
                System.Reflection.Assembly.GetExecutingAssembly().Location);
            file = Path.Combine(file, "settings.dat");

            if (!File.Exists(file))
            {
                CreateSettingsFile();
            }

            string read = string.Empty;
            using(StreamReader sr = new StreamReader(file))
            {
                read = sr.ReadToEnd();
            }

            // Field order: 0 default pattern (optionally "=text"), 1 patterns, 2 rid flag, 3
            // extensions, 4 intro notice, 5 after-rename notice, 6 total-marked notice. A '/'
            // inside any value shifts every later field, and fewer than seven fields throws
            // IndexOutOfRangeException.
            string[] fields = read.Split('/');

            if (fields[0].IndexOf('=') == -1)
            {
                _default_pattern = fields[0];
                _default_textvalue = string.Empty;
            }
            else
            {
                // Only parts[1] is kept, so "a=b=c" gives pattern "a" and text "b".
                string[] parts = fields[0].Split('=');
                _default_pattern = parts[0];
                _default_textvalue = parts[1];
            }

            // Only field 0 is split on '=', so list entries keep their "=text" suffix intact.
            _al_pattern.AddRange(fields[1].Split('|'));
            // bool.Parse is case-insensitive, so the "true" written by CreateSettingsFile and the
            // "True" written by SaveSettings both parse; any other text throws FormatException.
            _enable_rid = bool.Parse(fields[2]);
            _extensions.AddRange(fields[3].Split('|'));

            _notify_enable_intro = bool.Parse(fields[4]);
            _notify_enable_after_rename_process = bool.Parse(fields[5]);
            _notify_total_marked = bool.Parse(fields[6]);

        }

        void CreateSettingsFile()
        {
            using(StreamWriter sw = new StreamWriter(file))
            {
                string[] patlist = new string[]{
			        "MMddyyyy_HHmm",
			        "MMM. dd, yyyy HHmm",
			        "ddd, MMM. dd, yyyy HHmm",
			        "yyyy-MM-dd_HH-mm-ss",
			        "yyMMdd",
			        "{0}MM {1}dd {2}yyyy=Month;Day;Year"
			    };

                // Default values in the exact field order the constructor reads; the default
                // pattern has no '=', so DefaultTextValue loads as empty.
                string[] set = new string[]{
                    "MMddyyyyHHmm",
                    string.Join("|", patlist),
                    "true",
                    "jpg|bmp|gif|png|mp4",
                    "true",
                    "true",
                    "true"
                };

                sw.Write(string.Join("/", set));
            }
        }

        /// <summary>
        /// SaveSettings converts this list with ToArray(typeof(string)), so every item must be a
        /// string or saving throws InvalidCastException.
        /// </summary>
        public ArrayList ArrayListDatePattern
        {
            get
            {
                return _al_pattern;
            }
            set
            {
               _al_pattern = value;
            }
        }
        
        public bool EnableRID
        {
            get
            {
                return _enable_rid;
            }
            set
            {
                _enable_rid = value;
            }
        }

        public string DefaultPattern
        {
            get
            {
                return _default_pattern;
            }
            set
            {
                _default_pattern = value;
            }
        }

        public string DefaultTextValue
        {
            get
            {
                return _default_textvalue;
            }
            set
            {
                _default_textvalue = value;
            }
        }

        public ArrayList SupportedExtensions
        {
            get
            {
                return _extensions;
            }
            set
            {
                _extensions = value;
            }
        }

        public bool NotifyIntro
        {
            get
            {
                return _notify_enable_intro;
            }
            set
            {
                _notify_enable_intro = value;
            }
        }

        public bool NotifyTotalMarked
        {
            get
            {
                return _notify_total_marked;
            }
            set
            {
                _notify_total_marked = value;
            }
        }

        public bool NotifyAfterRename
        {
            get
            {
                return _notify_enable_after_rename_process;
            }
            set
            {
                _notify_enable_after_rename_process = value;
            }
        }

        /// <summary>
        /// ArrayList.Contains compares strings by value and case, so an exact duplicate is skipped
        /// but "yyMMdd" and "YYMMDD" are both kept.
        /// </summary>
        public void AddPattern(string pattern)
        {
            if (!_al_pattern.Contains(pattern))
            {
                _al_pattern.Add(pattern);
            }

        }

        /// <summary>
        /// Stored in the same "pattern=text" form the file uses. The duplicate check compares the
        /// whole combined string, so one pattern with two different text values gets two entries.
        /// </summary>
        public void AddPattern(string pattern, string textvalue)
        {
            string _pat = pattern + "=" + textvalue;
            if (!_al_pattern.Contains(_pat))
            {
                _al_pattern.Add(_pat);
            }

        }

        public void AddSupportedExtensions(string ext)
        {
            if (!_extensions.Contains(ext))
            {
                _extensions.Add(ext);
            }
        }

        /// <summary>
        /// Rewrites the whole file. The "=text" part is written only when a text value exists,
        /// which lets the constructor's IndexOf('=') test pick the right branch on reload.
        /// </summary>
        public void SaveSettings()
        {
            using (StreamWriter sw = new StreamWriter(file))
            {
                string line = string.Empty;

                if (_default_textvalue == string.Empty)
                {
                    line = _default_pattern + "/";
                }
                else
                {
                    line = _default_pattern + "=" + _default_textvalue  + "/";
                }

                line += string.Join("|", (string[])_al_pattern.ToArray(typeof(string))) + "/";
                line += _enable_rid.ToString() + "/";
                line += string.Join("|", (string[])_extensions.ToArray(typeof(string))) + "/";    
                line += _notify_enable_intro.ToString() + "/";
                line += _notify_enable_after_rename_process.ToString() + "/";
                line += _notify_total_marked.ToString();

                // Debug.WriteLine produces output only in builds with DEBUG defined.
                System.Diagnostics.Debug.WriteLine(line);
                sw.Write(line);
            }

        }
    }

    #endregion

    #region IMAG to Date - GLOBAL HELPER
    public class GlobalHelper
    {
        /// <summary>
        /// Returns true only if every character is in the allowed set, e.g. "yyyy-MM-dd" passes and
        /// "yyyy/MM" fails at '/'. An empty string returns false because the loop never runs.
        /// </summary>
        public static bool ValidateDateFormat(string text)
        {
            bool validation = false;

            char[] testchars = { 'M', 'd', 'y', 'H', 'h', 'm', 's', 't','{','}', ' ', '1','2','3','4','5','6','7','8','9','0','-', '_', '[', ']','(',')', ',', '.' };

            foreach (char ch in text.ToCharArray())
            {
                // Reset for each character; breaking on the first miss leaves false as the result.
                validation = false;
                foreach (char testch in testchars)
                {
                    if (ch == testch)
                    {
                        validation = true;
                        break;
                    }
                }
                if (!validation)
                    break;
            }

            return validation;
        }

        /// <summary>
        /// Also shows a message box when it fails, so calling it has a visible side effect.
        /// </summary>
        public static bool isValidFilename(string filename)
        {
            bool validation = true;

            if (filename.IndexOfAny(new char[]{'/', '\\', ':', '*', '?', '"', '<', '>', '|'}) != -1)
            {
                MessageBox.Show("Text values can't contain any of the following characters:\r\n \\ / : * ? \" < > |", "Invalid Characters", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                validation = false;
            }

            return validation;
        }

        /// <summary>
        /// Same result as ValidateDateFormat, plus a warning dialog on failure, including for an
        /// empty pattern.
        /// </summary>
        public static bool ValidateFileDatePattern(string filedatepattern)
        {
            bool valid = false;
            if (ValidateDateFormat(filedatepattern))
            {
                valid = true;
            }
            else
            {
                valid = false;
                MessageBox.Show("One or more of the characters you entered for the Date Pattern are invalid. Please follow the Date Pattern Guide", "Invalid", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }

            return valid;
        }

        /// <summary>
        /// Built when GlobalHelper is first used, so a missing folder or a malformed settings file
        /// surfaces there as a TypeInitializationException.
        /// </summary>
        public static Settings s = new Settings();
        public static string DateFormat = string.Empty;
        public static string DCIMPath = string.Empty;
        public static string[] TextValues = null;


    }
    #endregion

}
