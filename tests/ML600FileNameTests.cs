/*
 * Checks how an ML600 configuration is written into a method file name as a code suffix and read
 * back, and how files are matched by base name while the suffix is ignored. Two shared
 * configurations, one single-side and one dual, feed the round-trip, default, name-splitting,
 * file-lookup, equality and display tests. The file-lookup test writes into the fresh temp folder
 * that TestEnvironment.Start makes the working directory, so Start must run before any path is
 * built. Config comparisons use the == and != operators, so they depend on those operators
 * comparing field values and not references.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Quasavel.RENTELIO.Common.Tests
{
    public class ML600FileNameTests
    {
        /// <summary>
        /// A non-dual config that gives only left-side valve and syringe values.
        /// </summary>
        private static readonly ML600Config Single = new ML600Config(false, ML600ValveTypes.CONTINUOUS_DISPENSER, ML600SyringeVolume.v500);
        /// <summary>
        /// The two sides get different valve types and syringe sizes, so a swapped or dropped side
        /// would show in the round-trip and equality checks.
        /// </summary>
        private static readonly ML600Config Dual = new ML600Config(true, ML600ValveTypes.DUAL_DILUTER, ML600SyringeVolume.v1000,
            ML600ValveTypes.DUAL_DISPENSER, ML600SyringeVolume.v50000);

        [Fact]
        public void ConfigCodeGoesIntoTheNameAndBack()
        {
            // Both configs go through the same round trip, so the single and dual encodings are
            // each checked.
            foreach (ML600Config lConfig in new[] { Single, Dual })
            {
                // The name is passed by ref because InjectCodeIntoFileName rewrites it in place,
                // and the code is expected between the base name and the extension.
                string lName = "Prime.hlf";
                ML600FileNameConfigParser.InjectCodeIntoFileName(lConfig, ref lName);

                Assert.Equal("Prime" + ML600FileNameConfigParser.GenerateCodeFromConfig(lConfig) + ".hlf", lName);
                // The config's own == decides the match, and ConfigsCompareOnEveryField checks
                // that operator field by field.
                Assert.True(ML600FileNameConfigParser.ParseNameString(lName) == lConfig);
            }
            // The exact code for the dual config is pinned, so any change to the encoding fails
            // here as well as in the round trip.
            Assert.Equal("_1A78C000", ML600FileNameConfigParser.GenerateCodeFromConfig(Dual));
        }

        [Fact]
        public void NameWithoutCodeParsesToTheDefaultConfig()
        {
            // A name with no code suffix yields a non-dual config with every valve and syringe set
            // to Default.
            ML600Config lDefault = ML600FileNameConfigParser.ParseNameString("Prime.hlf");

            Assert.True(lDefault == new ML600Config(false, ML600ValveTypes.Default, ML600SyringeVolume.Default,
                ML600ValveTypes.Default, ML600SyringeVolume.Default));
            // The default config must also survive injection and parsing, so it gets a code of its
            // own.
            string lName = "P.hlf";
            ML600FileNameConfigParser.InjectCodeIntoFileName(lDefault, ref lName);
            Assert.True(ML600FileNameConfigParser.ParseNameString(lName) == lDefault);
        }

        [Fact]
        public void NamesAreToldApartByTheirCode()
        {
            // No extension here: validity and stripping are checked on the bare name plus code.
            string lCoded = "Prime" + ML600FileNameConfigParser.GenerateCodeFromConfig(Dual);

            Assert.True(ML600FileNameConfigParser.IsValidFileName(lCoded));
            // A name without a code is invalid, yet GetNameWithoutConfigCode returns such a name
            // unchanged.
            Assert.False(ML600FileNameConfigParser.IsValidFileName("Prime"));
            Assert.Equal("Prime", ML600FileNameConfigParser.GetNameWithoutConfigCode(lCoded));
            Assert.Equal("Prime", ML600FileNameConfigParser.GetNameWithoutConfigCode("Prime"));
        }

        [Fact]
        public void FileSavedUnderAnotherCodeIsFound()
        {
            // A fresh folder keeps files from other tests out of the matches.
            string lFolder = TestEnvironment.Start();
            string lSaved = Path.Combine(lFolder, "Prime" + ML600FileNameConfigParser.GenerateCodeFromConfig(Single) + ".hlf");
            File.WriteAllText(lSaved, "");
            // A decoy whose base name merely starts with the wanted one; the one-element expected
            // list shows prefix matches are excluded.
            File.WriteAllText(Path.Combine(lFolder, "Primer" + ML600FileNameConfigParser.GenerateCodeFromConfig(Single) + ".hlf"), "");
            // The wanted path carries the dual code while the saved file has the single code, so a
            // match has to ignore the code and compare base names.
            string lWanted = Path.Combine(lFolder, "Prime" + ML600FileNameConfigParser.GenerateCodeFromConfig(Dual) + ".hlf");

            Assert.True(ML600FileNameConfigParser.FileExists(lWanted));
            Assert.Equal(new[] { lSaved }, ML600FileNameConfigParser.GetListOfFilesWithMatchingName(lWanted).Select(f => f.FullName));
            // No file with this base name exists, so a code alone does not make a match.
            Assert.False(ML600FileNameConfigParser.FileExists(Path.Combine(lFolder, "Flush_10A9A000.hlf")));
            // A folder that does not exist gives false rather than an exception.
            Assert.False(ML600FileNameConfigParser.FileExists(Path.Combine(lFolder, "missing", "Prime_10A9A000.hlf")));

            // a plain name ending in the extension's letters; another method whose name starts the same
            string lFill = Path.Combine(lFolder, "Fill_1A795000.xml");
            // A wanted name without any code still finds this coded file, and .xml is matched just
            // as .hlf is.
            File.WriteAllText(lFill, "");
            // This base name holds an underscore and its first segment equals the later wanted
            // name; the false result shows the whole base name must match.
            File.WriteAllText(Path.Combine(lFolder, "Rinse_Long_08380000.xml"), "");
            Assert.True(ML600FileNameConfigParser.FileExists(Path.Combine(lFolder, "Fill.xml")));
            Assert.Equal(new[] { lFill }, ML600FileNameConfigParser.GetListOfFilesWithMatchingName(Path.Combine(lFolder, "Fill.xml")).Select(f => f.FullName));
            Assert.False(ML600FileNameConfigParser.FileExists(Path.Combine(lFolder, "Rinse_1A795000.xml")));
        }

        [Fact]
        public void ConfigsCompareOnEveryField()
        {
            // Each following line changes one constructor argument in turn, so every field has to
            // take part in equality.
            Assert.True(Dual == new ML600Config(true, ML600ValveTypes.DUAL_DILUTER, ML600SyringeVolume.v1000, ML600ValveTypes.DUAL_DISPENSER, ML600SyringeVolume.v50000));
            Assert.True(Dual != new ML600Config(false, ML600ValveTypes.DUAL_DILUTER, ML600SyringeVolume.v1000, ML600ValveTypes.DUAL_DISPENSER, ML600SyringeVolume.v50000));
            Assert.True(Dual != new ML600Config(true, ML600ValveTypes.DUAL_DISPENSER, ML600SyringeVolume.v1000, ML600ValveTypes.DUAL_DISPENSER, ML600SyringeVolume.v50000));
            Assert.True(Dual != new ML600Config(true, ML600ValveTypes.DUAL_DILUTER, ML600SyringeVolume.v10, ML600ValveTypes.DUAL_DISPENSER, ML600SyringeVolume.v50000));
            Assert.True(Dual != new ML600Config(true, ML600ValveTypes.DUAL_DILUTER, ML600SyringeVolume.v1000, ML600ValveTypes.DUAL_DILUTER, ML600SyringeVolume.v50000));
            Assert.True(Dual != new ML600Config(true, ML600ValveTypes.DUAL_DILUTER, ML600SyringeVolume.v1000, ML600ValveTypes.DUAL_DISPENSER, ML600SyringeVolume.v10));
            // Comparing with null gives false for == and true for != instead of throwing.
            Assert.False(Dual == null);
            Assert.True(Dual != null);
        }

        [Fact]
        public void DisplayShowsTheRightSideOnlyForADualInstrument()
        {
            // Start triggers the static setup that registers the string resources the display text
            // is built from.
            TestEnvironment.Start();

            // A non-dual config leaves out every right-side line.
            Assert.DoesNotContain("Right", Single.GetDisplayString());
            Assert.Contains("Left Volume: 500 µL", Single.GetDisplayString());
            Assert.Contains("Right Volume: 50000 µL", Dual.GetDisplayString());
        }
    }
}
