/*
 * Tests how Settings loads and saves settings.dat beside the library, and how the GlobalHelper
 * checks accept or refuse date patterns and file names. SettingsTests saves whatever settings.dat
 * holds and removes it before each test. Dispose puts that content back afterwards. The
 * GlobalHelper tests run calls that can open a modal message box, and a timer on the same thread
 * closes the box and reports its title.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;
using ImagToDate;

// Every test may read or write the one settings.dat beside ImagToDate.dll, so none run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ImagToDate.Tests
{
    #region SETTINGS

    /// <summary>
    /// Each test starts without settings.dat and puts back what was there before.
    /// </summary>
    public class SettingsTests : IDisposable
    {
        /// <summary>
        /// Built from the assembly's own location, so the tests touch the same settings.dat that
        /// Settings reads.
        /// </summary>
        private readonly string file = Path.Combine(
            Path.GetDirectoryName(typeof(Settings).Assembly.Location), "settings.dat");
        private readonly string before;

        public SettingsTests()
        {
            // Null records that no file existed, which tells Dispose to leave none behind.
            before = File.Exists(file) ? File.ReadAllText(file) : null;
            // File.Delete does not throw when the file is missing, so a first run with no settings
            // works too.
            File.Delete(file);
        }

        public void Dispose()
        {
            // The file a test wrote is removed first, so an absent original stays absent.
            File.Delete(file);
            if (before != null)
            {
                File.WriteAllText(file, before);
            }
        }

        [Fact]
        public void LoadCreatesDefaultsBesideTheLibrary()
        {
            Settings s = new Settings();

            Assert.True(File.Exists(file));
            Assert.Equal("MMddyyyyHHmm", s.DefaultPattern);
            Assert.Equal(string.Empty, s.DefaultTextValue);
            // After the constructor creates the missing file, the date pattern list holds six
            // entries.
            Assert.Equal(6, s.ArrayListDatePattern.Count);
            Assert.Equal("{0}MM {1}dd {2}yyyy=Month;Day;Year", s.ArrayListDatePattern[5]);
            // The fifth default pattern formats 5 March 2024 10:07 as "240305", so the time is
            // left out.
            Assert.Equal("240305", new DateTime(2024, 3, 5, 10, 7, 0).ToString((string)s.ArrayListDatePattern[4]));
            Assert.True(s.EnableRID);
            Assert.Equal(new object[] { "jpg", "bmp", "gif", "png", "mp4" }, s.SupportedExtensions.ToArray());
            Assert.True(s.NotifyIntro && s.NotifyAfterRename && s.NotifyTotalMarked);
            Assert.Equal("MMddyyyyHHmm", GlobalHelper.s.DefaultPattern);
        }

        [Fact]
        public void LoadSplitsTextValuesAndEmptyListsFromTheDefaultPattern()
        {
            // Slash-separated fields run as follows: default pattern with its text values after
            // '=', the pattern list, EnableRID, extensions, then the three notify flags. Only the
            // part between the first and second '=' becomes the text value, so "=rest" is dropped.
            File.WriteAllText(file, "{0}MM {1}dd=Month;Day=rest//false//false/true/false");
            Settings s = new Settings();

            Assert.Equal("{0}MM {1}dd", s.DefaultPattern);
            Assert.Equal("Month;Day", s.DefaultTextValue);
            // An empty list field is read as a list with one empty string, not as an empty list.
            Assert.Equal(new object[] { "" }, s.ArrayListDatePattern.ToArray());
            Assert.False(s.EnableRID);
            Assert.False(s.NotifyIntro);
            Assert.True(s.NotifyAfterRename);
            Assert.False(s.NotifyTotalMarked);
        }

        [Fact]
        public void LoadRefusesAShortFileOrABadFlag()
        {
            // Six fields instead of seven fail with an index error.
            File.WriteAllText(file, "yyyy/yyyy/true/jpg/true/true");
            Assert.Throws<IndexOutOfRangeException>(() => new Settings());

            // A flag that is not "true" or "false" fails to parse.
            File.WriteAllText(file, "yyyy/yyyy/yes/jpg/true/true/true");
            Assert.Throws<FormatException>(() => new Settings());
        }

        [Fact]
        public void SaveWritesChangesThatANewSettingsReadsBack()
        {
            Settings s = new Settings();
            s.AddPattern("yyyy");
            s.AddPattern("yyyy");
            s.AddPattern("{0}MM", "Month");
            s.AddPattern("{0}MM", "Month");
            s.AddPattern("{0}MM", "Mois");
            s.AddSupportedExtensions("tif");
            s.AddSupportedExtensions("jpg");
            s.DefaultPattern = "{0}MM";
            s.DefaultTextValue = "Month";
            s.EnableRID = false;
            s.NotifyIntro = false;
            s.NotifyAfterRename = false;
            s.NotifyTotalMarked = false;
            s.SaveSettings();

            Settings read = new Settings();
            Assert.Equal(s.ArrayListDatePattern.ToArray(), read.ArrayListDatePattern.ToArray());
            // The repeated "yyyy" and the repeated "{0}MM=Month" are stored once, after the six
            // defaults. "{0}MM" with a different text is kept, stored as "pattern=text".
            Assert.Equal(new object[] { "yyyy", "{0}MM=Month", "{0}MM=Mois" }, read.ArrayListDatePattern.GetRange(6, 3).ToArray());
            // "jpg" is already present and is not added again. "tif" goes to the end.
            Assert.Equal(new object[] { "jpg", "bmp", "gif", "png", "mp4", "tif" }, read.SupportedExtensions.ToArray());
            Assert.Equal("{0}MM", read.DefaultPattern);
            Assert.Equal("Month", read.DefaultTextValue);
            Assert.False(read.EnableRID || read.NotifyIntro || read.NotifyAfterRename || read.NotifyTotalMarked);

            read.DefaultTextValue = string.Empty;
            read.SaveSettings();
            // With an empty text value the pattern is saved with no '=' before the next field.
            Assert.StartsWith("{0}MM/", File.ReadAllText(file));
            Assert.Equal(string.Empty, new Settings().DefaultTextValue);
        }
    }

    #endregion

    #region GLOBAL HELPER

    public class GlobalHelperTests
    {
        /// <summary>
        /// Runs a call that may show a modal message box, closes the box from a timer on this
        /// thread, and returns the box's title, or null when none was shown.
        /// </summary>
        private static string CloseBox(Func<bool> call, out bool result)
        {
            string title = null;
            // A Windows Forms timer ticks through the message loop that the modal box runs, so it
            // can close the box while call() is still blocked.
            using (Timer timer = new Timer { Interval = 200 })
            {
                timer.Tick += delegate
                {
                    // Nothing is open when the call showed no box, so title stays null.
                    if (Application.OpenForms.Count > 0)
                    {
                        title = Application.OpenForms[0].Text;
                        Application.OpenForms[0].Close();
                    }
                };
                timer.Start();
                result = call();
            }
            return title;
        }

        [Fact]
        public void ValidateDateFormatAcceptsOnlyPatternCharacters()
        {
            // Braces, digits, spaces, commas, brackets, hyphens, underscores, parentheses and dots
            // are all allowed next to the pattern letters.
            Assert.True(GlobalHelper.ValidateDateFormat("{0}MM dd, yyyy [HH-mm_ss] (t)."));
            // An empty pattern is refused, as are '/', '|', '=' and a letter that is not a pattern
            // letter.
            Assert.False(GlobalHelper.ValidateDateFormat(string.Empty));
            Assert.False(GlobalHelper.ValidateDateFormat("yyyy/MM"));
            Assert.False(GlobalHelper.ValidateDateFormat("yyyy|MM"));
            Assert.False(GlobalHelper.ValidateDateFormat("yyyy=Year"));
            Assert.False(GlobalHelper.ValidateDateFormat("MMx"));
        }

        [Fact]
        public void ValidateFileDatePatternShowsInvalidForABadPattern()
        {
            bool result;
            Assert.Null(CloseBox(() => GlobalHelper.ValidateFileDatePattern("yyyy-MM-dd"), out result));
            Assert.True(result);
            // A bad pattern shows a box titled "Invalid" and returns false. A good one returns
            // true with no box.
            Assert.Equal("Invalid", CloseBox(() => GlobalHelper.ValidateFileDatePattern("yyyy/MM"), out result));
            Assert.False(result);
        }

        [Fact]
        public void IsValidFilenameRefusesPathCharacters()
        {
            bool result;
            Assert.Null(CloseBox(() => GlobalHelper.isValidFilename("Month;Day (1)"), out result));
            Assert.True(result);
            // Each of these characters is one that Windows forbids in file names. Each gets its
            // own call and box.
            foreach (string bad in new string[] { "a\\b", "a/b", "a:b", "a*b", "a?b", "a\"b", "a<b", "a>b", "a|b" })
            {
                Assert.Equal("Invalid Characters", CloseBox(() => GlobalHelper.isValidFilename(bad), out result));
                Assert.False(result);
            }
        }
    }

    #endregion
}
