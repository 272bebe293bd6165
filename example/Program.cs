using System;

namespace ImagToDate.Example
{
    /// <summary>
    /// Checks a date pattern and its text values, saves it as the default pattern in settings.dat
    /// and prints the settings read back from the file.
    /// Usage: mono ImagToDate.Example.exe PATTERN [TEXTVALUES]
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("Usage: mono ImagToDate.Example.exe PATTERN [TEXTVALUES]");
                return 2;
            }

            string pattern = args[0];
            string textvalue = args.Length > 1 ? args[1] : string.Empty;

            // A refused pattern or text value shows the library's message box first.
            if (!GlobalHelper.ValidateFileDatePattern(pattern)
                || (textvalue != string.Empty && !GlobalHelper.isValidFilename(textvalue)))
            {
                return 1;
            }

            Settings s = GlobalHelper.s;
            if (textvalue == string.Empty)
            {
                s.AddPattern(pattern);
            }
            else
            {
                s.AddPattern(pattern, textvalue);
            }
            s.DefaultPattern = pattern;
            s.DefaultTextValue = textvalue;
            s.SaveSettings();

            Settings read = new Settings();
            Console.WriteLine("Default pattern: " + read.DefaultPattern);
            Console.WriteLine("Text values:     " + read.DefaultTextValue);
            Console.WriteLine("Patterns:        " + string.Join(" | ", (string[])read.ArrayListDatePattern.ToArray(typeof(string))));
            Console.WriteLine("Extensions:      " + string.Join(" | ", (string[])read.SupportedExtensions.ToArray(typeof(string))));
            return 0;
        }
    }
}
